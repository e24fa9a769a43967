using UnityEngine;

public class EnterNetGame : MonoBehaviour
{
	// Use this for initialization

	void Start ()
	{
		EnterNet ();
	}
	
	// Update is called once per frame

	void Update ()
	{
	}
	
	void EnterNet ()
	{
		// The key is read exactly as spelled here, so it must be saved under the same spelling to
		// be found.
		if (PlayerPrefs.HasKey ("playerNickNmae")) {
			string s = PlayerPrefs.GetString ("playerNickNmae");
			OutLog.Instance.Log ("playerNickNmae:" + s);
		}
		// A LoginPanel must be on this object or one of its children, or this line throws.
		transform.GetComponentInChildren<LoginPanel> ().isEnabled = true;
	}
	
	void LoadNetLevel ()
	{
		Application.LoadLevel ("Temple");
	}
}
