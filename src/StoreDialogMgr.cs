/*
 * Drives the store dialog: tab buttons and tab panels report their clicks here, and those clicks
 * switch the visible panel, forward purchases to StoreManager or open the item info window.
 * StoreManager fills the panels through UpdateItemList, which also keeps the table that later info
 * lookups read, so UpdateItemList must run before any info button is used. Close clicks are passed
 * on through onCloseBtnClick.
 */
using UnityEngine;

public class StoreDialogMgr : MonoBehaviour
{
	public enum StoreTabEnum
	{
		Potion = 1,
		Bomb = 2,
		Gem = 3,
		Coin = 4
	}
	
	/// <summary>
	/// Set by StoreManager.ShowDialog; called with no arguments when the close button is clicked,
	/// if it has been assigned.
	/// </summary>
	public voidDelegate onCloseBtnClick;
	
	public GameObject tabContents;
	
	public StoreBuyGems csBuyGems;
	
	[SerializeField] StoreItemInfoWindowMgr csItemInfo;
	
	[SerializeField] Store_BuySuccessDlg csBuySuccDlg;
	[SerializeField] Store_BuyFailedDlg csBuyFailDlg;
	
	[SerializeField] StoreTabButton[] csTabBtns;
	
	[SerializeField] StoreTabMgr[] csTabMgrs;
	
	[SerializeField] GameObject obj_CloseButton;
	
	[SerializeField] UIScrollBar scrollBar_TabContent;
	
	/// <summary>
	/// Reading casts the stored int; setting goes through OnTabChange, so assigning the tab already
	/// shown does nothing.
	/// </summary>
	public StoreTabEnum currentTab
	{
		get{ return (StoreTabEnum)currTab;}
		set{ OnTabChange((int)value);}
	}
	
	/// <summary>
	/// Starts at 0, which is no StoreTabEnum value, so the first assignment of a real tab always
	/// takes effect.
	/// </summary>
	private int currTab;
	
	private StoreItemListTable usedTable;
		
	private int temp;

	void Start ()
	{
		foreach(StoreTabButton csItem in csTabBtns)
		{
			csItem.onTabBtnClick += new intDelegate(OnTabChange);
		}
		foreach(StoreTabMgr csItem in csTabMgrs)
		{
			csItem.onPurchase += new intDelegate(OnPurchase);
			csItem.onShowInfo += new intDelegate(OnShowInfo);
		}
		
		UIEventListener.Get(obj_CloseButton).onClick += OnCloseBtnClick;
	}
	
	#region 测试代码
		//商店界面测试按键
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Q))
		{
			currentTab = (StoreTabEnum)(temp++ % 4);
			Debug.LogWarning(currentTab);
		}
		if(Input.GetKeyDown(KeyCode.S))
		{
			csItemInfo.Show("ttt", "ddddddddddddddddddddddddd", 15);
		}
	}
	#endregion
	
	private void OnTabChange(int tab)
	{
		// A panel is shown only if its tabID matches, and a button is lit only if its tab matches;
		// the content scroll bar is then reset to 0 for the new tab.
		if(tab != currTab)
		{
			
			foreach(StoreTabMgr csItem in csTabMgrs)
			{
				csItem.Show(csItem.tabID == tab);
			}
			foreach(StoreTabButton csItem in csTabBtns)
			{
				csItem.SetHighLight((int)(csItem.tab) == tab);
			}
			
			currTab = tab;
			
			scrollBar_TabContent.value = 0.0f;
		}
	}
	
	private void OnPurchase(int positionID)
	{
		Debug.LogWarning("Will purchase - " + positionID);
		
		MKDebug.LogNGUI("Will purchase - " + positionID);
		
		StoreManager.Instance.PurchaseItem(positionID);
	}
	
	private void OnCloseBtnClick(GameObject go)
	{
		if(onCloseBtnClick != null)
		{
			onCloseBtnClick();
		}
	}
	
	private void OnShowInfo(int positionID)
	{
		StoreItem data = usedTable.GetStoreItem(positionID);
		csItemInfo.Show(data.itemName, data.itemDesc, StoreManager.Instance.GetItemOwn(
			data.itemType, data.itemID));
	}
	
	/// <summary>
	/// 设置当前分页 目前用于 体力不足时，自动将分页转为gem界面
	/// </summary>
	/// <param name='tab'>
	/// Tab.
	/// </param>
	public void SetCurrentTab(StoreTabEnum tab)
	{
		OnTabChange((int)tab);
	}
	
	/// <summary>
	/// Updates the item contents of each tab.
	/// </summary>
	public void UpdateItemList(StoreItemListTable table)
	{
		// Kept for OnShowInfo. Each panel is cleared, then gets every dictionary item whose tab
		// equals its tabID, in the dictionary's enumeration order.
		usedTable = table;
		foreach(StoreTabMgr csTab in csTabMgrs)
		{
			csTab.ClearAllItems();
			foreach(StoreItem itemData in table.GetStoreItemDic().Values)
			{
				if(itemData.tab == csTab.tabID)
				{
					csTab.AddItem(itemData);
				}
			}
		}
	}
	
	public void ShowSuccessDlg()
	{
		csBuySuccDlg.ShowDialog(null);
	}
	
	public void ShowFailedDlg(string iconName, int need, int have, boolDelegate closeRecv)
	{
		csBuyFailDlg.ShowDialog(iconName, need, have, closeRecv);
	}
}
