/*
 * Persists across scene loads and calls Messenger.Cleanup whenever this component is disabled.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour
{
	
	void Awake ()
	{
		GameObject.DontDestroyOnLoad (this.gameObject);
	}
	
	public void OnDisable ()
	{
		Messenger.Cleanup ();
	}

}
