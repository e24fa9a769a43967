/*
 * One tab's panel of fixed item slots. It relays slot purchase and info clicks outward, and fills
 * slots in order through ClearAllItems and AddItem, using enabledItemCount as the next free slot.
 */
using UnityEngine;

public class StoreTabMgr : MonoBehaviour 
{
	public intDelegate onPurchase;
	public intDelegate onShowInfo;
	
	public int tabID;
	
	public StoreItemMgr[] csItemMgrs;
	
	private int enabledItemCount = 0;
	
	void Start () 
	{
		foreach(StoreItemMgr item in csItemMgrs)
		{
			item.onShowInfo += OnShowInfo;
			item.onPurchase += OnPurchase;
		}
	}
	
	private void OnPurchase(int positionID)
	{
		if(onPurchase != null)
		{
			onPurchase(positionID);
		}
	}
	
	private void OnShowInfo(int positionID)
	{
		if(onShowInfo != null)
		{
			onShowInfo(positionID);
		}
	}
	
	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}
	
	/// <summary>
	/// Matches by the position ID each slot last displayed; hidden slots may still hold an old ID.
	/// </summary>
	public StoreItemMgr GetStoreItem(int positionID)
	{
		foreach(StoreItemMgr item in csItemMgrs)
		{
			if(item.positionID == positionID)
			{
				return item;
			}
		}
		return null;
	}
	
	public StoreItemMgr[] GetStoreItems()
	{
		return csItemMgrs;
	}
	
	public void ClearAllItems()
	{
		foreach(StoreItemMgr item in csItemMgrs)
		{
			item.Show(false);
		}
		enabledItemCount = 0;
	}
	
	public void AddItem(StoreItem itemData)
	{
		// With 4 slots, the fifth AddItem after a clear sees a count of 4 > 3, so it is logged and
		// dropped.
		if(enabledItemCount > csItemMgrs.Length - 1)
		{
			OutLog.Instance.LogError("Tab " + tabID + " is full, cannot add new item !");
			return;
		}
		csItemMgrs[enabledItemCount].SetItemAppearance(itemData);
		csItemMgrs[enabledItemCount].Show(true);
		
		enabledItemCount++;
	}
}
