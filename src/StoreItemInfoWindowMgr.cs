/*
 * Info popup for one store item: Show activates it and fills a localized title and description
 * plus the owned count, and a click on the mask fires onClose, if set, and hides it.
 */
using UnityEngine;

public class StoreItemInfoWindowMgr : MonoBehaviour
{
	public voidDelegate onClose;
	
	[SerializeField] GameObject infoWindowMask;
	
	[SerializeField] UILabel label_Title;
	[SerializeField] UILabel label_Description;
	[SerializeField] UILabel label_Own;
	
	void Start () 
	{
		UIEventListener.Get(infoWindowMask).onClick += OnInfoMaskClicked;
	}
	
	void Update ()
	{
	
	}
	
	public void Show(string title, string description, int own)
	{
		gameObject.SetActive(true);
		
		label_Title.text = TextLocalization.GetText(title);
		label_Description.text = TextLocalization.GetText(description);
		label_Own.text = own.ToString();
	}
	
	public void OnInfoMaskClicked(GameObject go)
	{
		if(onClose != null)
		{
			onClose();
		}
		gameObject.SetActive(false);
	}
}
