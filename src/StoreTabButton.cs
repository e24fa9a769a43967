/*
 * Store tab button: a click reports its tab as an int through onTabBtnClick, and SetHighLight
 * toggles its highlight object.
 */
using UnityEngine;

public class StoreTabButton : MonoBehaviour 
{
	public intDelegate onTabBtnClick;
	
	public GameObject obj_Button;
	public GameObject obj_HighLight;
	
	public StoreDialogMgr.StoreTabEnum tab;
	
	void Start () 
	{
		UIEventListener.Get(obj_Button).onClick += OnTabBtnClick;
	}
	
	private void OnTabBtnClick(GameObject go)
	{
		if(go == obj_Button)
		{
			if(onTabBtnClick != null)
			{
				onTabBtnClick((int)tab);
			}
		}
	}
	
	public void SetHighLight(bool light)
	{
		obj_HighLight.SetActive(light);
	}
}
