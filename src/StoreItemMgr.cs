/*
 * One store slot: SetItemAppearance fills its labels, icons and tags from a StoreItem and
 * remembers the position ID. Its buy and info buttons both report that ID, through onPurchase or
 * onShowInfo.
 */
using UnityEngine;

public class StoreItemMgr : MonoBehaviour 
{
	public intDelegate onPurchase;
	public intDelegate onShowInfo;
	
	public int positionID;
	
	public GameObject obj_ItemBtn;
	
	public UISprite sprite_ItemIcon;
	public UILabel label_ItemNum;
	public UISprite sprite_CostIcon;
	public UILabel label_CostNum;
	public GameObject obj_InfoBtn;
	
	public GameObject obj_SaleTag; //新添加
	public UILabel itemname;       //道具的名字
	public GameObject obj_FirstIAPTag; //首充标签
	
	void Start () 
	{
		UIEventListener.Get(obj_ItemBtn).onClick += OnButtonClick;
		UIEventListener.Get(obj_InfoBtn).onClick += OnButtonClick;
	}
	
	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}
	
	public void SetItemAppearance(StoreItem item)
	{
		// A null item hides the slot and leaves positionID and the labels as they were.
		if(item == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		positionID = item.positionID;	
		
		label_ItemNum.text = "x " + item.itemNum;

		Debug.Log("---------SetItemAppearance item priceString is ---------------: " + item.priceString);
		// Non-gem tabs show the symbol and the number, e.g. "$ 1.99" for symbol "$" and costNum
		// 1.99; the gem tab shows priceString as given.
		if(item.tab != (int)StoreDialogMgr.StoreTabEnum.Gem)
		{
			label_CostNum.text = item.currencySymbol + " " + item.costNum;
		}
		else
		{
			label_CostNum.text = item.priceString;
		}
		
		itemname.text = TextLocalization.GetText(item.itemName);
		sprite_ItemIcon.spriteName = item.itemSpriteName;
		sprite_CostIcon.spriteName = item.costSpriteName;
		
		//Sale标签
		obj_SaleTag.SetActive(item.saleLabel != "0");
		// A saleLabel of "0" means no sale; otherwise the child named Label_Sale gets the
		// localized text.
		if(item.saleLabel != "0")
		{
			foreach(Transform tf in obj_SaleTag.transform)
			{
				if(tf.name == "Label_Sale")
				{
					tf.GetComponent<UILabel>().text = TextLocalization.GetText(item.saleLabel);
				}
			}
		}
		
		//首充标签和整套标签同时存在 优先显示首充标签
		if(obj_FirstIAPTag != null)
		{
			// When the first-purchase tag is wired, it overrides the sale tag, so a bonus item
			// shows only the first-purchase tag.
			obj_SaleTag.gameObject.SetActive(item.isFirstIAPBonus == false && item.saleLabel != "0");
			obj_FirstIAPTag.SetActive(item.isFirstIAPBonus);
		}
	}
	
	public void OnButtonClick(GameObject go)
	{
		if(go == obj_ItemBtn)
		{
			if(onPurchase != null)
			{
				onPurchase(positionID);
			}
		}
		else if(go == obj_InfoBtn)
		{
			if(onShowInfo != null)
			{
				onShowInfo(positionID);
			}
		}
	}
}
