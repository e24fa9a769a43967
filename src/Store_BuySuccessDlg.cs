/*
 * Purchase-success dialog: ShowDialog shows it and stores an optional callback, which the OK
 * button runs before hiding it.
 */
using UnityEngine;

public class Store_BuySuccessDlg : MonoBehaviour 
{
	public voidDelegate onDialogClose;
	
	[SerializeField] GameObject obj_OKButton;
	
	void Start () 
	{
		// Assigning with = replaces any other click handler on the button.
		UIEventListener.Get(obj_OKButton).onClick = OnButtonClick;
	}
	
	void Update () 
	{
	}
	
	void OnButtonClick(GameObject go)
	{
		if(onDialogClose != null)
		{
			onDialogClose();
		}
		
		gameObject.SetActive(false);
	}
	
	public void ShowDialog(voidDelegate closeRecv)
	{
		gameObject.SetActive(true);
		onDialogClose = closeRecv;
	}
}
