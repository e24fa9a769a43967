/*
 * Logs the object's name as an error through OutLog each time it receives the OnClick message.
 */
using UnityEngine;

public class UIButtonClickTest : MonoBehaviour
{
     
	void Start ()
    {
	
	}

	
	void Update ()
    {
	
	}

	void OnClick()
	{
		OutLog.Instance.LogError( transform.name + " is clicked !");
	}

}
