/*
 * When the scene starts, waits delayFrames frames and then, if delayTime is positive, delayTime
 * seconds, before loading the scene named nextSceneName.
 */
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
		// One frame for each of delayFrames.
		for( int i = 0; i < delayFrames; i++) {
			yield return null;
		}

		// A delayTime of zero or less skips the timed wait, so the load follows the frame delay
		// directly.
		if( delayTime > 0f) {
			yield return new WaitForSeconds( delayTime);
		}

		Application.LoadLevel( nextSceneName);
	}
}
