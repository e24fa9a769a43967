/*
 * On Start, switches the referenced button's UIToggle off, or logs an error if no button is
 * assigned.
 */
using UnityEngine;

public class Toturial_CloseBombBtns : MonoBehaviour 
{
	public GameObject obj_OpenBombsBtn;
	
	void Start () 
	{
		if(obj_OpenBombsBtn == null)
		{
			OutLog.Instance.LogError("Reference of [OpenBombsBtn] lost !");
		}
		else
		{
			UIToggle toggle = obj_OpenBombsBtn.GetComponent<UIToggle>();
			
			toggle.value = false;
		}
	}
	
	void Update () 
	{
	}
}
