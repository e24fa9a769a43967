using UnityEngine;
using System.Collections;

public class SceneSwitchFunction : MonoBehaviour
{
	public string nextSceneName;

	public int delayFrames;
	public float delayTime;

	void Start()
	{
		Debug.LogWarning( "Enter scene [SigCheckError]");
		StartCoroutine( DoSceneSwitch());
	}
	
	void Update()
	{
	
	}

	private IEnumerator DoSceneSwitch()
	{
		if( delayFrames > 0) {
			// Yielding an int waits exactly one frame whatever its value, so any delayFrames above
			// 0 gives a single frame.
			yield return delayFrames;
		}

		if( delayTime > 0f) {
			yield return new WaitForSeconds( delayTime);
		}

		// Runs after any frame delay and then any time delay, one after the other.
		Application.LoadLevel( nextSceneName);
	}
}
