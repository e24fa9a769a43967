/*
 * Singleton, created on first access, that opens the store dialog, supplies its item table and
 * carries out purchases. ShowDialog must run before SetStoreTab, SetStoreItems or PurchaseItem,
 * since they use the dialog reference and table it sets, and OnCloseButtonClick clears both. Gem
 * items are handed to the dialog's gem buyer. Coin- or gem-priced items are paid from TempleData
 * and granted here. Gem spending first goes through a confirmation popup whose callback re-enters
 * PurchaseItem, with isCostGemConfirmed carrying the answer between the two calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour 
{
	/// <summary>
	/// The instance.
	/// </summary>
	private static StoreManager instance = null; 
	
	private voidDelegate onClose;
	
	private StoreDialogMgr csDlgMgr;
	
	private StoreItemListTable usedTable;
	

	
	//IAP功能添加
	private StoreItem curPurchaseItem;
	
	//----
	void Start () 
	{
	}
	
	/// <summary>
	/// Reuses a scene object named StoreManager if one exists; otherwise creates one that survives
	/// scene loads and adds this component to it.
	/// </summary>
	public static StoreManager Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject go = GameObject.Find("StoreManager");
				if(go == null)
				{
					go = new GameObject("StoreManager");
					go.name = "StoreManager";
					DontDestroyOnLoad(go);
					
					go.AddComponent<StoreManager>();
				}
				
				instance = go.GetComponent<StoreManager>();
			}
			return instance;
		}
	}
	
	public void ShowDialog(UICamera uiCamera, voidDelegate closeRecviver, 
		StoreDialogMgr.StoreTabEnum defaultTab = StoreDialogMgr.StoreTabEnum.Potion)
	{
		// The dialog prefab is instantiated fresh on each call and pushed as a modal popup. The
		// tab is set before the item list is filled, and the null table makes SetStoreItems load
		// the configured store table.
		GameObject dialogObj = Instantiate(Resources.Load(Const.StoreDialogPath + Const.StoreDialogName)) as GameObject;
		PopupLayer.Instance.PopupModelView(uiCamera, dialogObj.transform, true);
		
		StoreDialogMgr newVitaminDlg = dialogObj.GetComponent<StoreDialogMgr>();
		csDlgMgr = newVitaminDlg;
		
		newVitaminDlg.currentTab = defaultTab;
		
		newVitaminDlg.onCloseBtnClick = OnCloseButtonClick;
		
		onClose = closeRecviver;
		
		SetStoreItems(null);
	}
	
	public void SetStoreTab(StoreDialogMgr.StoreTabEnum tab)
	{
		csDlgMgr.currentTab = tab;
	}
	
	public void SetStoreItems(StoreItemListTable table = null)
	{
		if(table == null)
		{
			table = (StoreItemListTable)Configurations.Instance.GetTabelByTabelType(ConfigType.StoreItemListTable);
		}
		usedTable = table;
		csDlgMgr.UpdateItemList(table);
	}
	
	public void OnCloseButtonClick()
	{
		PopupLayer.Instance.ClosePopupModelView();
		
		csDlgMgr = null;
		usedTable = null;
		
		if(onClose != null)
		{
			onClose();
		}
	}
	
	public int GetItemOwn(string itemType, int itemID)
	{
		int own = 0;
		// Unknown item types, and potions or bombs missing from their tables, give 0.
		switch (itemType)
		{
		case "Potion":
			PotionTable potionTable = (PotionTable)Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable);
			Potion potion = potionTable.GetPotionByID(itemID);
			if (potion != null)
			{
				own = potion.own;
			}
			break;

		case "Bomb":			
			BombTable bombTable = (BombTable)Configurations.Instance.GetTabelByTabelType(ConfigType.BombTable);
			Bomb bomb = bombTable.GetBombByID(itemID);
			if (bomb != null)
			{
				own = bomb.own;
			}
			break;

		case "Gem":			
			own = TempleData.Instance.GetGems();
			break;
		case "Coin":
			own = TempleData.Instance.GetCoins();
			break;
		}
		
		return own;
	}
	
	public void PurchaseItem(int positionID)
	{
		StoreItem data = usedTable.GetStoreItem(positionID);
		
		Debug.LogWarning("Buy - " + data.itemName + " - " + positionID);

		bool isWriteAnalysisData = false;
		
		//两种情况 gem使用IAP 别的使用普通
		if(data.itemType == "Gem")//使用IAP购买
		{
			csDlgMgr.csBuyGems.BuyGems(positionID);
		}
		else//格式统一 普通购买
		{
			#region
			// Cost is truncated to an int, so a costNum of 9.99 needs 9. Any costName other than
			// Coin or Gem ends the purchase with no message.
			int needNum = (int)data.costNum;
			int ownNum = 0;
			
			switch(data.costName)
			{
			case "Coin":
				ownNum = TempleData.Instance.GetCoins();
				break;
			case "Gem":
				ownNum = TempleData.Instance.GetGems();
				break;
			default:
				return;
			}
			
			if(ownNum >= needNum)
			{
				switch(data.costName)
				{
				case "Coin":
					if(!TempleData.Instance.CostResource(StoreType.Coin, needNum))
					{
						OutLog.Instance.LogError("Deduct Coin failed !");
						return;
					}
					break;
				case "Gem":
					if(TempleData.Instance.IsEnoughResource(StoreType.Gem, needNum))
					{
						// Second pass, after the popup's OK: the flag is cleared before deducting,
						// so the next gem purchase asks again.
						if(isCostGemConfirmed)
						{
							isCostGemConfirmed = false;
							if(!TempleData.Instance.CostResource(StoreType.Gem, needNum))
							{
								OutLog.Instance.LogError("Deduct Gem failed !");
								return;
							}	
						}
						else
						{
							// First pass: the item is remembered and the method returns;
							// OnGemConfirmation calls PurchaseItem again with its position ID.
							curPurchaseItem = data;
							//回调函数OnGemConfirmation
							
							Popup_UseGemConfirmDlg.PopupDialog(needNum, "purchase it", OnGemConfirmation);
							
							//不进行计费打点
							
							return;
						}
					}
					else
					{
						OutLog.Instance.LogError("Deduct Gem failed !");
						return;
					}
					break;
				default:
					return;
				}
				// The owned count is re-read and raised by itemNum, e.g. 3 owned plus a pack of 5
				// saves 8. The analytics price is per unit, so a costNum of 100 for 5 items gives
				// 20.
				DataBaseManager.instance.OpenDB();
				
				switch(data.itemType)
				{
				case "Potion":
					PotionTable potionTable = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
					potionTable.SavePotion(data.itemID, this.GetItemOwn(data.itemType, data.itemID) + data.itemNum, true);
					
					//非gem因为只会在总结表中进行记录
					isWriteAnalysisData = true;
					DataAnalysisManager.Instance.OnItemPurchase("Item_" + data.itemID, data.itemNum, data.costNum / data.itemNum);
					break;
				case "Bomb":
					BombTable bombTable = Configurations.Instance.GetTabelByTabelType(ConfigType.BombTable) as BombTable;
					bombTable.SaveBomb(data.itemID, this.GetItemOwn(data.itemType, data.itemID) + data.itemNum, true);
					
					//非gem因为只会在总结表中进行记录
					isWriteAnalysisData = true;
					DataAnalysisManager.Instance.OnItemPurchase("Item_" + data.itemID, data.itemNum, data.costNum / data.itemNum);
					break;
				case "Coin":
					TempleData.Instance.AddResource(StoreType.Coin, data.itemNum, true);
					
					DataAnalysisManager.Instance.OnItemPurchase("Coin_" + data.itemNum, 1, data.costNum);
					break;
				default:
					OutLog.Instance.LogError("Store item add error !");
					break;
				}
				
				DataBaseManager.instance.CloseDB();
				
				csDlgMgr.ShowSuccessDlg();
			}
			else
			{
				// Remembered so OnFailedDlg can switch to the tab selling the missing currency.
				itemCostName = data.costName;
				
				csDlgMgr.ShowFailedDlg(data.costSpriteName, needNum, ownNum, OnFailedDlg);
			}
			#endregion
		}
		
		//计费打点
		/*
		·参数st1和st2保持为ECO和ECO_SINK。
		·将st3的值变更为“PAYER”或者“NONPAYER”，因为只有两种玩家，
		一种是充过值（无论充了多少）的，用“PAYER”表示；如果没充过值的，
		用“NONPAYER” 表示。
		· l这个参数用来表示购买这个item时玩家解锁的最高等级。
		·v：表示买了多少个。当买的是数量不固定的item时，是该笔买单所得物品的数量，容易理解。
		·data： eco_type参数的值显式添加进去，加粗部分。
		*/
		
		if(isWriteAnalysisData == false)
			return;
		// Only potion and bomb purchases reach this event. st2 is HC_SINK for gem costs and
		// SC_SINK otherwise, st3 is PAYER once GetCostGems is above 0, and l is
		// levelTable.maxUnlockMapLevel; any exception is only logged.
		try
		{
		Dictionary<string, string> values = new Dictionary<string, string>();
		values.Add("st1", "ECO");
		values.Add("st2", data.costName == "Gem" ? "HC_SINK" : "SC_SINK");
		values.Add("st3", TempleData.Instance.GetCostGems() <= 0 ? "NONPAYER" : "PAYER");
		LevelConfigTable levelTable = 
				(LevelConfigTable)Configurations.Instance.GetTabelByTabelType(ConfigType.LevelConfig);
		values.Add("l", levelTable.maxUnlockMapLevel.ToString());
		values.Add("v", data.itemNum.ToString());
		
		string eco = "BuyItem" + data.itemID;
		string data_unity = "{\"eco_type\":\"BuyItem\"}";
		values.Add("data", data_unity);
		
		KontagentBinding.customEvent(eco, values);
		}
		catch(System.Exception e)
		{
			Debug.Log(e.ToString());
		}
	}
	
	/// <summary>
	/// Set only by OnGemConfirmation and consumed by the next gem-priced pass through PurchaseItem.
	/// </summary>
	private bool isCostGemConfirmed = false;
	private string itemCostName = string.Empty;
	
	//消耗gem物品时的确认回调
	private void OnGemConfirmation(bool isOK)
	{
		// Cancelling leaves the flag false and curPurchaseItem as it is, so nothing is bought.
		if(isOK)
		{
			isCostGemConfirmed = true;
			
			PurchaseItem(curPurchaseItem.positionID);
		}
	}
	
	//resource不足时的回调
	private void OnFailedDlg(bool result)
	{
		// OK switches the dialog to the Coin or Gem tab for the lacking currency; any other cost
		// name, or Cancel, changes nothing.
		if(result)
		{
			switch(itemCostName)
			{
				case "Coin":
				csDlgMgr.SetCurrentTab(StoreDialogMgr.StoreTabEnum.Coin);
				break;
				case "Gem":
				csDlgMgr.SetCurrentTab(StoreDialogMgr.StoreTabEnum.Gem);
				break;
			}
		}
	}
}
