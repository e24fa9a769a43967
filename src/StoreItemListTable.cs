/*
 * Loads the store item table from a tab-separated text resource and serves lookups over it.
 * LoadTable parses each line into two separate StoreItem objects with equal fields. One goes into
 * allItemDic and itemList, which RefreshItem later overwrites with store prices. The other goes
 * into allItemDicDef and defItemList, which nothing here changes. Lookups by position ID use the
 * dictionaries, lookups by IAP ID scan their values, and GetTabItems filters itemList.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// One table row; the fields up to FirstIAPBonus come from columns 0 to 17 in order, while
/// currencyCode and currencySymbol are set only by RefreshItem.
/// </summary>
public class StoreItem
{
	#region//商店相关数据
	public int positionID;		
	public int tab;				
	public string itemType;		
	public int itemID;			
	public string itemName;		
	public string itemDesc;		
	public string itemSpriteName;
	public int itemNum;			
	public string costName;		
	public float costNum;		
	public string IAPID;		
	public string costSpriteName;
	#endregion
	//--------------------------------------------
	//	新加字段 免费送金币、saleLabel、原价、折扣
	public int itemMore;        //多出来的免费数量
	public int costOff;         //折扣
	public int originalCost;    //原价
	public string saleLabel;    //sale这个字符
	//如果服务器发回更新数据 需要重新初始化
	public string currencyCode;
	public string currencySymbol;
	
	//首充
	public bool isFirstIAPBonus;          //是否有首充额外获得（false为没有）
	public int FirstIAPBonus;             //首充额外获得多少趴   
	
	public string priceString;
}

public class StoreItemListTable
{
	private string tableName = Const.StoreItemListTableName;
	//已使用的商品列表 不受服务器数据影响
	public Dictionary<int, StoreItem> allItemDic = new Dictionary<int, StoreItem>() ;
	//全部列表 分类读取使用
	public List<StoreItem> itemList = new List<StoreItem>();
	//全部列表 分类读取使用 默认
	public List<StoreItem> defItemList = new List<StoreItem>();
	
	public Dictionary<int, StoreItem> allItemDicDef = new Dictionary<int, StoreItem>() ;
		
	public Dictionary<int, StoreItem> GetStoreItemDic()
	{
		return allItemDic;
	}
	
	public List<StoreItem> GetStoreItemList()
	{
		return itemList;
	}
	
	public List<StoreItem> GetDefStoreItemList()
	{
		return defItemList;
	}
	
	/// <summary>
	/// Returns null rather than throwing when the position ID is absent from the live dictionary.
	/// </summary>
	public StoreItem GetStoreItem(int positionID)
	{
		if(!allItemDic.ContainsKey(positionID))
		{
			return null;
		}
		return allItemDic[positionID];
	}
	
	/// <summary>

	/// 通过IAPid找到itemiD

	/// </summary>

	/// <returns>The store item by IAPID.</returns>
	
	public StoreItem GetStoreItemByIAPID(string iapID)
	{
		// Linear scan using ordinal string equality; returns the first matching item met, or null.
		foreach(StoreItem si in allItemDic.Values)
		{
			if(si.IAPID == iapID)
			{
				return si;
			}
		}
		return null;
	}
	
	public StoreItem GetStoreItemDefaultByIAPID(string iapID)
	{
		foreach(StoreItem si in allItemDicDef.Values)
		{
			if(si.IAPID == iapID)
			{
				return si;
			}
		}
		return null;
	}
	
	
	public StoreItem GetStoreItemDef(int positionID)
	{
		if(!allItemDicDef.ContainsKey(positionID))
		{
			return null;
		}
		return allItemDicDef[positionID];
	}
	
	/// <summary>
	/// Builds a new list on each call, keeping itemList's file order; an unknown tab yields an
	/// empty list.
	/// </summary>
	public List<StoreItem> GetTabItems(int tabID)
	{
		List<StoreItem> items = new List<StoreItem>();
		
		foreach(StoreItem si in itemList)
		{
			if(si.tab == tabID)
			{
				items.Add(si);
			}
		}
		
		return items;
	}
	
	/// <summary>
	/// Overwrites costNum and the currency of the live copy only. float.Parse throws if the price
	/// string is not a number with a '.' decimal point.
	/// </summary>
	public bool RefreshItem(int positionID, StoreKitProduct skProduct)
	{
		// Unknown position IDs return false without changing anything. Example: a price string
		// "1.99" sets costNum to 1.99f on the live item, while the default copy keeps the table's
		// value.
		StoreItem data = GetStoreItem(positionID);		
		if(data == null)
		{
			return false;
		}
		// The store gives the price as a plain number, read the same whatever the device culture.
		data.costNum = float.Parse(skProduct.price, System.Globalization.CultureInfo.InvariantCulture);
		data.currencyCode = skProduct.currencyCode;
		data.currencySymbol = skProduct.currencySymbol;
		return true;
	}
	/// <summary>
	/// 加载游戏中所有的每行数据Dic和列表通用
	/// </summary>
	public void LoadTable()
	{
		// All four collections are cleared first, so calling LoadTable again replaces rows rather
		// than appending them.
		itemList.Clear();
		defItemList.Clear();

		allItemDic.Clear();
		allItemDicDef.Clear();

		//get the text file
		string path = Const.TextTableConfigPath + tableName;
		//如果使用LoadAsync会发生特殊情况导致加载表错误。
		TextAsset file = (TextAsset)Resources.Load(path, typeof(TextAsset));

		string tableText = file.text;
		//jump the table md5 error, update the new version every time.
		UserDataUpdater.instance.JumpTableMD5Error(tableName, tableText);
		using(StringReader reader = new StringReader(tableText))
		{
			string lineString;
			// Each line is handled inside its own try, so a bad line is logged and skipped while
			// later lines still load.
			while((lineString = reader.ReadLine()) != null)
			{
				StoreItem curLine = new StoreItem();//不受服务器数据影响
				StoreItem curLine1 = new StoreItem();          //受服务器数据影响
				try{
					// Empty entries are kept, so a blank column still holds its position; a line
					// with fewer than 18 columns throws at the first missing index and is skipped.
					string[] divString = lineString.Split(new string[]{"\t"}, System.StringSplitOptions.None);
					
					//获取每行数据添加到字典和列表中 
					#region                    //不受服务器影响
					curLine.positionID = int.Parse(divString[0]);		
					curLine.tab = int.Parse(divString[1]);				
					curLine.itemType = divString[2];		
					curLine.itemID = int.Parse(divString[3]);			
					curLine.itemName = divString[4];		
					curLine.itemDesc = divString[5];		
					curLine.itemSpriteName = divString[6];
					curLine.itemNum = int.Parse(divString[7]);			
					curLine.costName = divString[8];		
					curLine.costNum = float.Parse(divString[9], System.Globalization.CultureInfo.InvariantCulture);		
					curLine.IAPID = divString[10];		
					curLine.costSpriteName = divString[11];
					//新添加
					curLine.itemMore = int.Parse(divString[12]);
					curLine.costOff = int.Parse(divString[13]);   //折扣
					curLine.originalCost = int.Parse(divString[14]);//原价
					curLine.saleLabel = divString[15];         //sale
					// Any value other than "0", including an empty column, counts as true; an
					// empty column 17 parses as 0.
					curLine.isFirstIAPBonus = divString[16]=="0" ? false : true;
					curLine.FirstIAPBonus = int.Parse(divString[17] != string.Empty ? divString[17] : "0");
					
					//添加到列表中
					allItemDic.Add(curLine.positionID, curLine);
					itemList.Add(curLine);
					#endregion
					
					#region     //缺乏表读取显示的初始化             
					// Field-by-field copy, so the default item is a separate object that
					// RefreshItem calls on the live item leave unchanged.
					curLine1.positionID = curLine.positionID;		
					curLine1.tab = curLine.tab;				
					curLine1.itemType = curLine.itemType;		
					curLine1.itemID = curLine.itemID;			
					curLine1.itemName = curLine.itemName;		
					curLine1.itemDesc = curLine.itemDesc;		
					curLine1.itemSpriteName = curLine.itemSpriteName;
					curLine1.itemNum = curLine.itemNum;			
					curLine1.costName = curLine.costName;		
					curLine1.costNum = curLine.costNum;		
					curLine1.IAPID = curLine.IAPID;		
					curLine1.costSpriteName = curLine.costSpriteName;
					//新添加
					curLine1.itemMore = curLine.itemMore;
					curLine1.costOff = curLine.costOff;
					curLine1.originalCost = curLine.originalCost;
					curLine1.saleLabel = curLine.saleLabel;
					curLine1.isFirstIAPBonus = curLine.isFirstIAPBonus;
					curLine1.FirstIAPBonus = curLine.FirstIAPBonus;
					allItemDicDef.Add(curLine1.positionID, curLine1);
					defItemList.Add(curLine1);
					#endregion
				}
				catch(System.Exception e)
				{
					// itemName may still be null here if the failure happened before column 4 was
					// read.
					OutLog.Instance.LogError(tableName + " has exception " + curLine.itemName + " - " + e);
				}
			}
		}
	}
}
