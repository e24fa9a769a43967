/*
 * Not-enough-currency dialog: ShowDialog puts the same icon on both sprites, fills the needed and
 * owned counts, stores the callback and shows itself.
 */
using UnityEngine;

public class Store_BuyFailedDlg : MonoBehaviour 
{
	public boolDelegate onDialogClose;
	
	[SerializeField] GameObject obj_OKButton;
	[SerializeField] GameObject obj_CancelButton;
	
	[SerializeField] UILabel label_NeedNum;
	[SerializeField] UILabel label_HaveNum;
	
	[SerializeField] UISprite sprite_NeedIcon;
	[SerializeField] UISprite sprite_HaveIcon;
	
	void Start () 
	{
		UIEventListener.Get(obj_OKButton).onClick += OnButtonClick;
		UIEventListener.Get(obj_CancelButton).onClick += OnButtonClick;
	}
	
	void OnButtonClick(GameObject go)
	{
		// OK reports true and Cancel reports false, and only when a callback is set; the dialog
		// hides after any click either way.
		if(onDialogClose != null)
		{
			if(go == obj_OKButton)
			{
				onDialogClose(true);
			}
			else if(go == obj_CancelButton)
			{
				onDialogClose(false);
			}
		}
		
		gameObject.SetActive(false);
	}
	
	public void ShowDialog(string iconName, int needNum, int haveNum, boolDelegate closeRecv)
	{
		sprite_NeedIcon.spriteName = iconName;
		sprite_HaveIcon.spriteName = iconName;
		
		label_NeedNum.text = needNum.ToString();
		label_HaveNum.text = haveNum.ToString();
		
		onDialogClose = closeRecv;
		gameObject.SetActive(true);
	}
}
