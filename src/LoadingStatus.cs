/*
 * Holds level names, a parameter and a completion callback across scene loads; noticeComplete
 * fires the callback.
 */
using UnityEngine;

public class LoadingStatus : MonoBehaviour
{
	public string lastLevelName;
	public string currentLevelName;
	
	public object param;

	public delegate void LoadingCallback ();

	public LoadingCallback onComplete;

	private static LoadingStatus _Instance = null;

	public static LoadingStatus Instance {
		get {
			// Finds the object by name on each access; _Instance is set only when this getter
			// creates that object.
			GameObject obj = GameObject.Find ("LoadingStatusInstanceObject");
				
			if (obj == null) {
				obj = new GameObject ("LoadingStatusInstanceObject");
				_Instance = obj.AddComponent<LoadingStatus> ();
				GameObject.DontDestroyOnLoad (obj);
			}
			return _Instance;
		}
	}
	
	public void noticeComplete ()
	{
		onComplete ();
	}
}
