/*
 * A persistent Unity component sends HTTP requests through WWW, waits for each one in a coroutine
 * and hands the result to a callback. Startup is a chain: InitCenterServer fetches the center
 * config, whose session URL triggers a login-session request, and the session reply sets the
 * status to Normal and starts a background loop. While the WorldMap scene is loaded, that loop
 * rereads purchase rows saved in the local database and sends each one for server validation or
 * order-id resupply. A validation reply deletes the saved row and, on success, grants the bought
 * content and sends analytics events. The remaining methods post forms or query strings to service
 * URLs looked up from Tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using msg.to;
using DeJson;

/// <summary>
/// ServerManager.
/// 
/// </summary>
public class ServerManager : MonoBehaviour
{
	/// <summary>
	/// Becomes Normal only in the login-session callback; the retry loop checks it before
	/// requesting a new order id and otherwise restarts the init chain.
	/// </summary>
	public static ServerStatus serverStatus= ServerStatus.Null;

	public static string cooperatorID = string.Empty;

	/// <summary>
	/// Read by InitCenterServer, so it must be set before that call.
	/// </summary>
	public static string centerServerServerUrl = string.Empty;
	/// <summary>
	/// Used as a format string: {0} receives the command number and {1} the base64 payload.
	/// </summary>
	public static string gameServerUrl = string.Empty;
	public static string getIAPConfUrl = string.Empty;
	public static string updateVersionUrl = string.Empty;
	public static string getUpdateConfigXmlUrl = string.Empty;

	public delegate void ServerResponseDelegete(string status,string text);
	/// <summary>
	/// Same contract plus a caller-chosen object passed back unchanged, so a callback can recover
	/// request context without a closure.
	/// </summary>
	public delegate void ServerResponseDelegete2(string status,string text,object data);

	public delegate void ClostAdPlanDelegete();
	/// <summary>
	/// Raised after a validated ad-removal purchase.
	/// </summary>
	public static event ClostAdPlanDelegete closeAdPlan;

	/// <summary>
	/// Filled by the center-server callback; its order-id and pay-call URLs are read later, so
	/// validation and resupply need this reply first.
	/// </summary>
	public msg.to.InitCenterServerToMsg initCenterServerToMsg;
	/// <summary>
	/// Filled by the session callback; its session_id and server_id go into every validation and
	/// resupply URL.
	/// </summary>
	public msg.to.InitLoginSessionToMsg initLoginSessionToMsg;
	private Tables tables;

	/// <summary>
	/// Set by ValidatingReceipts and cleared in its callback; while it is true the retry loop
	/// starts no new validation.
	/// </summary>
	private bool requestServerState;
	/// <summary>
	/// Cursor into the batch of saved rows being processed; reset to 0 at the start of each pass.
	/// </summary>
	private int failOrdersIndex;

	private static ServerManager instance = null;

	/// <summary>
	/// DontDestroyOnLoad keeps this object, and the retry coroutine running on it, alive across
	/// scene loads.
	/// </summary>
	void Start ()
	{
		requestServerState=false;
		DontDestroyOnLoad (gameObject);
	}

	void Update()
	{

	}

	public void SetTable (Tables t)
	{
		tables = t;
	}

	/// <summary>
	/// 初始化中心服务器.
	/// 
	/// </summary>
	public void InitCenterServer ()
	{
		// First step of the init chain; the reply goes to InitCenterServerCallBack.
		GET (centerServerServerUrl, InitCenterServerCallBack);
	}

	/// <summary>
	/// 初始化中心服务器回调.
	/// 
	/// </summary>
	private void InitCenterServerCallBack (string status, string text)
	{
		// A null status means success. If the parsed reply has an empty or null session URL, the
		// chain stops here and serverStatus stays unchanged.
		if (status == null) {
			DeJson.Deserializer deserializer = new Deserializer ();
			initCenterServerToMsg = deserializer.Deserialize<msg.to.InitCenterServerToMsg> (text);

			if (initCenterServerToMsg.get_session_url != null && initCenterServerToMsg.get_session_url != string.Empty) {
				InitLogtinSession(initCenterServerToMsg.get_session_url);
			}
		}
	}

	private void InitLogtinSession(string sessionUrl)
	{
		// channel_id is fixed at 1 and mac is the device id, giving e.g.
		// "<sessionUrl>?channel_id=1&mac=<uuid>".
		string url = string.Format ("{0}?channel_id={1}&mac={2}", sessionUrl,1,UUID.getUUID());
		GET (url, InitLogtinSessionCallBack);
	}

	private void InitLogtinSessionCallBack(string status,string text)
	{
		if (status == null) {
			// Status is marked Normal before the body is parsed, so the flag reflects the HTTP
			// result only.
			serverStatus = ServerStatus.Normal;
			DeJson.Deserializer deserializer = new Deserializer ();
			initLoginSessionToMsg = deserializer.Deserialize<msg.to.InitLoginSessionToMsg> (text);
			// Starts the retry loop once a session exists, since its requests need the session
			// fields.
			StartCoroutine (ValidatePreviousFailOrder ());
		}
	}

	/// <summary>
	/// Outer loop polls every 5 s for the WorldMap scene; inside it, each pass reads all saved
	/// rows, handles one row per frame and then waits 30 s. Row columns, as used below: [0] row key
	/// (receipt_idx), [1] receipt, [2] order id, [3] product id, [4] saved time.
	/// </summary>
	private IEnumerator ValidatePreviousFailOrder()
	{
		while (true) 
		{
			while (Application.loadedLevelName == "WorldMap") 
			{
				failOrdersIndex = 0;
				// The database is opened only if it was closed and is closed afterwards only in
				// that case, so a connection opened by another caller stays open.
				bool isOpen_ = DataBaseManager.IsDBOpened;
				if (!isOpen_) 
				{
					DataBaseManager.instance.OpenDB ();
				}
				string[][] previousFailOrders = DataBaseManager.instance.SelectAllOrders ();
				if (!isOpen_) 
				{
					DataBaseManager.instance.CloseDB ();
				}
				// The yield at the end of each iteration spreads the rows over frames instead of
				// handling them all at once.
				while (failOrdersIndex < previousFailOrders.Length) 
				{
					Debug.Log ("ServerManager-------------previousFailOrders[failOrdersIndex][0]:" + previousFailOrders [failOrdersIndex] [0] + "[1]:" + previousFailOrders [failOrdersIndex] [1] + "[2]:" + previousFailOrders [failOrdersIndex] [2] + "[3]:" + previousFailOrders [failOrdersIndex] [3]);
					// A complete row (key, receipt, order id, product id) is revalidated with
					// isResupplyOrder true, which suppresses the success popup and store refresh.
					if (previousFailOrders [failOrdersIndex] [0] != string.Empty &&
					    previousFailOrders [failOrdersIndex] [1] != string.Empty &&
					    previousFailOrders [failOrdersIndex] [2] != string.Empty &&
					    previousFailOrders [failOrdersIndex] [3] != string.Empty &&
					    !requestServerState) 
					{

						Debug.Log ("ServerManager-------------ValidatingReceipts PreviousFailOrders-------------1");
						ValidatingReceipts (previousFailOrders [failOrdersIndex] [1], previousFailOrders [failOrdersIndex] [2], previousFailOrders [failOrdersIndex] [3],previousFailOrders [failOrdersIndex] [0], true);
						
						Debug.Log ("ServerManager-------------ValidatingReceipts PreviousFailOrders-------------2");
					}
					// A receipt saved with no order id (no pending order matched it) gets a new order id from the
					// server, with the current session_id and server_id; the new row replaces it.
					else if (previousFailOrders [failOrdersIndex] [0] != string.Empty &&
					    previousFailOrders [failOrdersIndex] [1] != string.Empty &&
					    previousFailOrders [failOrdersIndex] [2] == string.Empty &&
					    previousFailOrders [failOrdersIndex] [3] != string.Empty) 
					{
						// The URL needs session fields, so without a Normal status the init chain
						// is restarted and the row waits for a later pass.
						if (serverStatus == ServerStatus.Normal) 
						{
							string url = string.Format ("{0}?session_id={1}&server_id={2}", this.initCenterServerToMsg.get_order_id_url, this.initLoginSessionToMsg.session_id, this.initLoginSessionToMsg.server_id);
							Debug.Log ("ServerManager-------------serverStatus == ServerStatus.Normal-------------");
							// Context packs [0];[1];[3];[4], which ResupplyOrderCallback splits
							// back into old key, receipt, product id and time.
							Instance.GET (url, ResupplyOrderCallback,previousFailOrders [failOrdersIndex] [0]+";"+previousFailOrders [failOrdersIndex] [1]+";"+previousFailOrders [failOrdersIndex] [3]+";"+previousFailOrders[failOrdersIndex][4]);
						} else 
						{
							InitCenterServer ();
						}	
					}
					else if (previousFailOrders [failOrdersIndex] [1] == string.Empty &&
					    timeDistance(0,3,previousFailOrders [failOrdersIndex] [4]))
					{
						Debug.LogError("----------------删除不要的订单-----------------------");
						bool isOpen = DataBaseManager.IsDBOpened;
						if (!isOpen) 
						{
							DataBaseManager.instance.OpenDB ();
						}
						DataBaseManager.instance.DeleleOrder (previousFailOrders [failOrdersIndex] [0]);
						if (!isOpen) 
						{
							DataBaseManager.instance.CloseDB ();
						}
					}
					failOrdersIndex++;
					yield return null;
				}
				yield return new WaitForSeconds(30f);
			}
			yield return new WaitForSeconds(5f);
		}
	}

	/// <summary>
	/// Compares the absolute gap between the parsed time and now, in whole minutes, with
	/// hours*60+minutes. For (0,3): saved 10:00, now 10:04 gives 4 &gt; 3, true; now 10:03:59 gives
	/// 3, false. Seconds are dropped, and Duration makes a future time count the same as a past
	/// one.
	/// </summary>
	private bool timeDistance(int distancetime,int distanceMinutes,string Time_)
	{
		DateTime one =System.Convert.ToDateTime(Time_);
		DateTime two =DateTime.Now;
		Debug.Log(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		TimeSpan oneTicks = new System.TimeSpan(one.Ticks);
		TimeSpan twoTicks = new System.TimeSpan(two.Ticks); 
		TimeSpan ts3 = oneTicks.Subtract(twoTicks).Duration(); 
		
		if(ts3.Days*24*60+ts3.Hours*60+ts3.Minutes>distancetime*60+distanceMinutes)
		{
			return true;
		}else
		{
			return false;
		}
	}

	/// <summary>
	/// On success the row is rewritten under a new key "&lt;unix seconds&gt;_&lt;new order id&gt;"
	/// holding the receipt, new order id and product id, and the old row is deleted. On failure
	/// nothing changes, so the next pass retries.
	/// </summary>
	private void ResupplyOrderCallback(string status, string text,object data)
	{
		Debug.Log ("ServerManager-------------ResupplyOrderCallback-------------text:" + text + "-------------data:" + data.ToString());
		if (status == null) 
		{
			DeJson.Deserializer deserializer = new Deserializer ();
			msg.to.CreateOrderToMsg createOrderToMsg = deserializer.Deserialize<msg.to.CreateOrderToMsg> (text);
			string[] strs = data.ToString().Split (new string[]{ ";" }, StringSplitOptions.None);
			DataBaseManager.instance.OpenDB ();
			// Whole seconds since the Unix epoch in UTC, used as the prefix of the new row key.
			TimeSpan ts = DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, 0);
			string transactionDate = Convert.ToInt64 (ts.TotalSeconds).ToString ();
			DataBaseManager.instance.UpdateOrder (transactionDate + "_" + createOrderToMsg.order_id, strs [1], createOrderToMsg.order_id,strs[2],null);
			DataBaseManager.instance.DeleleOrder (strs [0]);
			DataBaseManager.instance.CloseDB ();
			Debug.Log ("ServerManager-------------Update OK-------------");
		}
	}

	public void ValidatingReceipts (string receipt, string order_id, string productIdentifier, string receipt_idx, bool isResupplyOrder = false)
	{
		// The receipt is UTF-8 encoded, base64'd, then URL-escaped because base64 can contain +, /
		// and =; e.g. "abc" becomes "YWJj".
		string url = string.Format ("{0}?session_id={1}&server_id={2}&receipt_data={3}&order_id={4}&product_id={5}&receipt_idx={6}", Instance.initCenterServerToMsg.get_pay_call_url, Instance.initLoginSessionToMsg.session_id,Instance.initLoginSessionToMsg.server_id, Uri.EscapeDataString(Convert.ToBase64String(new UTF8Encoding ().GetBytes (receipt))), order_id,productIdentifier,receipt_idx);
		Debug.Log("-------------ValidatingReceipts-----------order_id is:" + order_id);
		// Set before sending so the retry loop does not also submit a row while this request is
		// pending.
		requestServerState =true;
		
		// Context "productId;receipt;True|False"; the callback reads fields 1 and 2 and parses the
		// bool text back with bool.Parse.
		GET (url, ValidateOrderCallBack,productIdentifier+";"+receipt+";"+isResupplyOrder.ToString());
	}

	private void ValidateOrderCallBack (string status, string text, object productIdentifierAndReceipt)
	{
		Debug.Log("ServerManager-----------ValidateOrderCallBack-----------text:" + text);

		string[] strs = productIdentifierAndReceipt.ToString().Split (new string[]{";"}, StringSplitOptions.None);
		// Cleared before any other handling so the retry loop can continue whatever the outcome.
		requestServerState =false;

		try
		{
			// Wrapped in try/catch so an exception while ending the store's loading state does not
			// stop the grant below.
			StoreBuyGems  StoreBuyGemsScript = UnityEngine.Object.FindObjectOfType<StoreBuyGems>();
			if(StoreBuyGemsScript!=null)
			{
				StoreBuyGemsScript.BuyLoadingEnd();
			}
		}
		catch(Exception)
		{

		}

		// ret 1 deletes the row, keyed by the receipt_idx the server echoes, and grants the
		// product; 2, 3 and 4 delete without granting; any other ret leaves the row for the retry
		// loop.
		if (status == null)
		{
			DeJson.Deserializer deserializer = new Deserializer ();
			msg.to.ValidateOrderToMsg validateOrderToMsg = deserializer.Deserialize<msg.to.ValidateOrderToMsg> (text);
			Debug.Log ("--------------------validateOrderToMsg ret is:" + validateOrderToMsg.ret + "-------------");
			//验证充值成功
			if (validateOrderToMsg.ret == 1)
			{
				bool isOpen = DataBaseManager.IsDBOpened;
				if (!isOpen) 
				{
					DataBaseManager.instance.OpenDB ();
				}
				DataBaseManager.instance.DeleleOrder (validateOrderToMsg.receipt_idx);			
				if (!isOpen) 
				{
					DataBaseManager.instance.CloseDB ();
				}
				// The product id comes from the server reply; only the receipt and resupply flag
				// come from the request context.
				PurchaseSuccessful (validateOrderToMsg.product_id,strs[1],bool.Parse(strs[2]));
			} 
			else if (validateOrderToMsg.ret == 2 || validateOrderToMsg.ret == 3 || validateOrderToMsg.ret == 4)
			{
				bool isOpen = DataBaseManager.IsDBOpened;
				if (!isOpen) 
				{
					DataBaseManager.instance.OpenDB ();
				}
				DataBaseManager.instance.DeleleOrder (validateOrderToMsg.receipt_idx);			
				if (!isOpen) 
				{
					DataBaseManager.instance.CloseDB ();
				}
				// Only listeners of the limited gift bag hear this; the ContainsKey check avoids
				// broadcasting with no listener registered.
				if (strs[0] == LimitedGiftBagController.productID) 
				{
					if (Messenger.eventTable.ContainsKey ("BuyLimitedGiftBagFail")) 
					{
						Messenger.Broadcast ("BuyLimitedGiftBagFail");
					}
				}
			}
		} else 
		{
			// A transport error keeps the saved row, so the retry loop resends it later; here the
			// player only sees a failure dialog and an analytics event is sent.
			StoreBuyGems store = UnityEngine.Object.FindObjectOfType<StoreBuyGems> ();
			if (store != null) 
			{
				store.ShowBuyGemFailed (TextLocalization.GetText ("UI_IAPUI_Title_Fail_String"), TextLocalization.GetText ("UI_IAPUI_Desc_Fail_String"));
			}
			try
			{
				Dictionary<string, string> pairs = new Dictionary<string, string> ();
				pairs.Add("st1","IAP");
				pairs.Add("st2","IAP_VALIDATION_ERROR");
				KontagentBinding.customEvent("IAP_VALIDATION_ERROR", pairs);
			}
			catch(Exception e)
			{
				Debug.Log(e.ToString());
			}
		}

		// If a loading mask is among the open modal views, all modal views are closed.
		foreach (Transform trs in PopupLayer.Instance.modelViewList) 
		{
			if (trs.name == "LoadingAndMask(Clone)") 
			{
				PopupLayer.Instance.CloseAllModelViews ();
				break;
			}
		}
		Debug.Log("status" + status);
		Debug.Log("text" + text);
		// After any transport error, for any product, gift-bag failure listeners are notified as
		// well.
		if (status != null && Messenger.eventTable.ContainsKey ("BuyLimitedGiftBagFail")) 
		{
			Messenger.Broadcast ("BuyLimitedGiftBagFail");
		}
	}

	/// <summary>
	/// Branches on product id: limited gift bag items, ad removal, or otherwise a gem store item
	/// looked up by IAP id.
	/// </summary>
	private void PurchaseSuccessful (string ProductID, string receipt, bool isResupplyOrder = false)
	{
		Debug.Log ("ServerManager-----------PurchaseSuccessful-----------ProductID:" + ProductID+"-----------isResupplyOrder:"+isResupplyOrder);
		if (ProductID == LimitedGiftBagController.productID) 
		{
			// Items are granted only while the bought flag is 0; they come from JSON kept in
			// PlayerPrefs as an array of item arrays.
			if (PlayerPrefs.GetInt ("HasLimitedGiftBagBought") == 0) 
			{
				DeJson.Deserializer deserializer = new Deserializer ();
				msg.to.LimitedGiftBagData limitedGiftBagData = deserializer.Deserialize<msg.to.LimitedGiftBagData> (PlayerPrefs.GetString ("LimitedGiftBagJsonData"));
				foreach (LimitedGiftBagEachData[] lgd in limitedGiftBagData.data) 
				{
					foreach (LimitedGiftBagEachData lgbed in lgd) 
					{
						switch ((GiftBagType)lgbed.type) 
						{
						case GiftBagType.AllyCard:
							AllyTowerTable allyTowerTable = (AllyTowerTable)Configurations.Instance.GetTabelByTabelType (ConfigType.AllyTowerTable);
							AllyTower allyTower = allyTowerTable.GetAllyTowerByMonsterID (lgbed.id);
							// An ally not yet collected is added with its monster count, a level-1
							// record at its rarity and a table upgrade; an already collected ally
							// gives a potion instead.
							if (!CollectedAllyManager.IsAllyCollectedByAllyId (allyTower.towerID)) 
							{
								MonsterTable monsterTable = Configurations.Instance.GetTabelByTabelType (ConfigType.MonsterTable) as MonsterTable;
								Monster monster = monsterTable.GetMonsterByid (lgbed.id);
								monster.collectNum += lgbed.num;
								Dictionary<int, int> dictionary = new Dictionary<int, int> ();	
								dictionary.Add (lgbed.id, lgbed.num);
								DataBaseManager.instance.CollectedMonster (dictionary);
								TempleData.Instance.IdentifyNewMonster (lgbed.id, false);
								DBCollectedAllyData dBCollectedAllyData = new DBCollectedAllyData ();
								dBCollectedAllyData.allyID = allyTower.towerID;
								dBCollectedAllyData.collectedNum = 1;
								dBCollectedAllyData.level = 1;
								dBCollectedAllyData.star = allyTower.Rarity;
								dBCollectedAllyData.monsterID = allyTower.monsterID;
								CollectedAllyManager.SaveCollectedAlly (dBCollectedAllyData);
								LevelUpAllyTable levelUpAllyTable = Configurations.Instance.GetTabelByTabelType (ConfigType.LevelUpAllyTable) as LevelUpAllyTable;
								levelUpAllyTable.allTableDic [allyTower.towerID].Upgrade (1, allyTower.Rarity);
							} 
							else 
							{
								PotionTable pt = Configurations.Instance.GetTabelByTabelType (ConfigType.PotionTable) as PotionTable;
								pt.AddPotion (3002, 1, false);
							}
							break;
						case GiftBagType.AllBomb:
							BombTable bombTable = (BombTable)Configurations.Instance.GetTabelByTabelType (ConfigType.BombTable);
							Bomb bomb = bombTable.GetBombByID (lgbed.id);
							// The in-memory count is raised first and then saved, so the table and
							// database agree.
							bomb.own += lgbed.num;
							bool isDBOpen = DataBaseManager.IsDBOpened;
							if (!isDBOpen) 
							{
								DataBaseManager.instance.OpenDB ();
							}
							DataBaseManager.instance.SaveBombData (bomb.bombID, bomb.own);
							if (!isDBOpen) 
							{
								DataBaseManager.instance.CloseDB ();
							}
							break;
						case GiftBagType.Coin:
							TempleData.Instance.AddResource (StoreType.Coin, lgbed.num, false);
							break;
						case GiftBagType.Gems:
							TempleData.Instance.AddResource (StoreType.Gem, lgbed.num, false);
							break;
						case GiftBagType.MP:
						// MP and Gold items share one path: the potion table by item id.
						case GiftBagType.Gold:
							PotionTable potiontable = Configurations.Instance.GetTabelByTabelType (ConfigType.PotionTable) as PotionTable;
							potiontable.AddPotion (lgbed.id, lgbed.num, false);
							break;
						}

					}

				}
			}

			// Closed without the was-open check used elsewhere.
			DataBaseManager.instance.CloseDB();
			
			PopupLayer.Instance.CloseAllModelViews ();
			
			// Set after granting, so the items are not given again on a later validation.
			PlayerPrefs.SetInt("HasLimitedGiftBagBought",1);

			ShowNewmanager[] _ShowNewmanager=UnityEngine.Object.FindObjectsOfType<ShowNewmanager>();
		
			foreach(ShowNewmanager snm in _ShowNewmanager)
			{
				// Only managers reporting "Shake" refresh their new-item marker.
				if(snm.ShowNewMag()=="Shake")
				{
					snm.shownews.RefreshNewPoint();
				}
			}

			if (Messenger.eventTable.ContainsKey ("BuyLimitedGiftBagSuccess")) {
				Messenger.Broadcast ("BuyLimitedGiftBagSuccess");
			}
		} 
		else if (ProductID == StoreBuyGems.serverAdProductId) 
		{
			// The preference stores the ad removal, and the event lets listeners hide ads at once.
			PlayerPrefs.SetInt ("RemoveAd",1);
			if (closeAdPlan != null) {
				closeAdPlan();
			}
		} 
		else 
		{
			StoreBuyGems store = UnityEngine.Object.FindObjectOfType<StoreBuyGems> ();

			// Resupplied orders finish in the background, so no popup or store state change is
			// shown for them.
			if (!isResupplyOrder) 
			{
				PopupLayer.Instance.PopUpText (TextLocalization.GetText ("UI_Popup_Desc_Purchase_Sccessful_String"));
				if (store != null) {
					store.SetBuyState (StoreBuyGems.BuyStateEnum.BuySuccess);
				}
			}

			StoreItemListTable storeItemListTable = Configurations.Instance.GetTabelByTabelType (ConfigType.StoreItemListTable) as StoreItemListTable;
			StoreItem storeItem = storeItemListTable.GetStoreItemByIAPID (ProductID);
			StoreItem storeItemDefault = storeItemListTable.GetStoreItemDefaultByIAPID (ProductID);
			Debug.Log("ServerManager-----------PurchaseSuccessful0------item.isFirstIAPBonus" + storeItem.isFirstIAPBonus);
			// A first-purchase bonus is cleared in memory, in the database via SetIAPData, and in
			// the store's own table copy. Gems given are default itemNum plus
			// storeItem.FirstIAPBonus, e.g. 100 + 50 = 150; the logged amount adds
			// storeItemDefault.FirstIAPBonus.
			if (storeItem.isFirstIAPBonus) 
			{
				storeItem.isFirstIAPBonus = false;
				bool isOpen = DataBaseManager.IsDBOpened;
				if (!isOpen) 
				{
					DataBaseManager.instance.OpenDB ();
				}
				DataBaseManager.instance.SetIAPData (storeItem.positionID, 1);

				if (store != null) 
				{
					store.storeItemListTb.allItemDic[storeItem.positionID].isFirstIAPBonus = false;
				}

				if (!isOpen) 
				{
					DataBaseManager.instance.CloseDB ();
				}
				Debug.Log("ServerManager-----------PurchaseSuccessful1----------itemNum"+ storeItemDefault.itemNum);
				TempleData.Instance.AddResource (StoreType.Gem, storeItemDefault.itemNum+storeItem.FirstIAPBonus, true);
				TempleData.Instance.BuyGemsLog (storeItemDefault.itemNum+storeItemDefault.FirstIAPBonus);
			}
			else
			{
				Debug.Log("ServerManager-----------PurchaseSuccessful2----------itemNum"+ storeItemDefault.itemNum);
				TempleData.Instance.AddResource (StoreType.Gem, storeItemDefault.itemNum, true);
				TempleData.Instance.BuyGemsLog (storeItemDefault.itemNum);
			}

			if (!isResupplyOrder && store != null) 
			{
				StoreManager.Instance.SetStoreItems(store.storeItemListTb);
			}

			// Cost in hundredths, rounded to nearest: costNum 4.99 gives 499.
			int revenue_ = Mathf.RoundToInt(storeItemDefault.costNum*100);
			try
			{
				// The inner try lets the custom event still go out if revenue tracking throws;
				// each analytics block only logs its exceptions, so the grant above stands.
				try 
				{
					KontagentBinding.revenueTracking(revenue_,null);
				}
				catch(Exception e)
				{
					Debug.Log(e.ToString());
				}

				Dictionary<string, string> pairs = new Dictionary<string, string> ();
				pairs.Add("st1","IAP");
				pairs.Add("st2","IAP_VALIDATION_SUCCESS");
				pairs.Add("v",revenue_.ToString());
				KontagentBinding.customEvent("IAP_VALIDATION_SUCCESS_"+revenue_, pairs);
			}
			catch(Exception e)
			{
				Debug.Log(e.ToString());
			}

			try
			{
				Dictionary<string, string> pairs = new Dictionary<string, string> ();
				pairs.Add("st1","ECO");
				pairs.Add("st2","HC_SOURCE");
				// Players with no gems spent so far (GetCostGems <= 0) are tagged NONPAYER.
				pairs.Add("st3",TempleData.Instance.GetCostGems()<=0?"NONPAYER":"PAYER");
				LevelConfigTable lct = (LevelConfigTable)Configurations.Instance.GetTabelByTabelType(ConfigType.LevelConfig);
				pairs.Add("l",lct.maxUnlockMapLevel.ToString());
				pairs.Add("v",storeItem.itemNum.ToString());
				// JSON built by concatenation, e.g.
				// {"eco_type":"PurchaseIAP","iapName":"<ProductID>_<itemNum>"}.
				string valuesJson = "{\"eco_type\":\"PurchaseIAP\"," +"\"iapName\":\""+ProductID+"_"+storeItem.itemNum+"\"}";
				pairs.Add("data",valuesJson);
				KontagentBinding.customEvent("PurchaseIAP_"+revenue_, pairs);
			}
			catch(Exception e)
			{
				Debug.Log(e.ToString());
			}
		}

	
	}

	public static string FormatGameServerURL(int cmd, string jsonData )
	{
		// The payload is UTF-8 then base64: "{}" becomes "e30=", and cmd 5 fills {0}.
		jsonData = Convert.ToBase64String(new UTF8Encoding ().GetBytes (jsonData));
		string url = string.Format (gameServerUrl, cmd, jsonData);
		return url;
	}

	/// <summary>
	/// Every GET and POST returns the WWW at once; the result arrives later through the coroutine
	/// started here.
	/// </summary>
	public WWW GET (int cmd, string jsonData, ServerResponseDelegete delegete)
	{
		string url = FormatGameServerURL(cmd, jsonData);
		WWW www = new WWW (url);
		StartCoroutine (WaitForRequest (www, delegete));
		return www;		
	}

	public WWW GET (string url, ServerResponseDelegete delegete)
	{
		WWW www = new WWW (url);
		StartCoroutine (WaitForRequest (www, delegete));
		return www;		
	}

	public WWW GET (string url, ServerResponseDelegete2 delegete,object dat = null)
	{
		WWW www = new WWW (url);
		StartCoroutine (WaitForRequest (www, delegete,dat));
		return www;		
	}

	/// <summary>
	/// With no callback, the result is only logged.
	/// </summary>
	public WWW GET (string url)
	{
		WWW www = new WWW (url);
		StartCoroutine (WaitForRequest (www));
		return www;		
	}

	/// <summary>
	/// Each dictionary entry becomes one form field.
	/// </summary>
	public WWW POST(string url, Dictionary<string,string> post)
	{
		WWWForm form = new WWWForm ();
		foreach(KeyValuePair<string,string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		WWW www = new WWW(url, form);
		
		Debug.Log("net post have send , waiting ...");

		StartCoroutine(WaitForRequest (www) );
		
		return www;
	}
	
	public WWW POST(string url, byte[] dataBytes)
	{
		Hashtable containerHeadHash = new Hashtable();
		containerHeadHash.Add("Content-Type", "application/octet-stream");
		
		// The octet-stream header marks the body as raw bytes.
		WWW www = new WWW(url, dataBytes,containerHeadHash);
		
		Debug.Log("net post have send , waiting ...");
		StartCoroutine (WaitForRequest (www));
		return www;
	}

	public WWW POST(string url,string jsonStr)
	{
		Hashtable containerHeadHash = new Hashtable();
		containerHeadHash.Add("Content-Type", "application/octet-stream");
		
		// The string is encoded with the platform default encoding before sending.
		WWW www = new WWW(url, System.Text.Encoding.Default.GetBytes(jsonStr));
		
		Debug.Log("net post have send , waiting ...");
		
		StartCoroutine(WaitForRequest(www) );
		
		return www;
	}

	public WWW POST (string url, string jsonStr, ServerResponseDelegete delegete)
	{
		// Encodes the string with the platform default encoding and sends it through the
		// byte-array overload.
		return POST (url, System.Text.Encoding.Default.GetBytes(jsonStr), delegete);
	}
	
	public WWW POST(string url, byte[] param , ServerResponseDelegete delegete)
	{
		Hashtable containerHeadHash = new Hashtable();
		containerHeadHash.Add("Content-Type", "pplication/x-www-form-urlencoded");

		WWW www = new WWW(url, param);
		
		Debug.Log("net post have send , waiting ...");
		
		StartCoroutine(WaitForRequest(www, delegete) );
		
		return www;
	}
		
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.text);
			yield break;
		}

		Debug.Log("WWW Error: " + www.error);
		yield break;
	}

	/// <summary>
	/// A null callback is skipped silently. On error the error text is passed as both arguments, so
	/// callbacks must check status before parsing text.
	/// </summary>
	IEnumerator WaitForRequest(WWW www, ServerResponseDelegete dalegate)
	{
		yield return www;
		
		if (www != null && dalegate != null)
		{
			if (www.error == null)
			{
				dalegate (www.error, www.text);
				yield break;
			}
			
			dalegate (www.error, www.error);
			yield break;
		}
	}

	/// <summary>
	/// Passes dat back unchanged for both success and error results.
	/// </summary>
	IEnumerator WaitForRequest(WWW www, ServerResponseDelegete2 dalegate,object dat)
	{
		yield return www;
		
		if (www.error == null)
		{
			dalegate (www.error, www.text,dat);
			yield break;
		}
		
		dalegate (www.error, www.error,dat);
		yield break;
	}

	/// <summary>
	/// Lazily takes the shared Tables instance when none was set through SetTable.
	/// </summary>
	private void GetTables()
	{
		if (!tables) 
		{
			tables = Tables.Instance;
		}
	}

	/// <summary>
	/// 游客请求注册
	/// </summary>
	/// <returns>The reg.</returns>
	public WWW POSTReg(string uuidStr,string nickNameStr,ServerResponseDelegete delegete)
	{	
		if (!tables) 
		{
			GetTables();
		}
		// Registration posts the fields udid and nickname to the Login service URL.
		string url = tables.GetServiceUrlFromTables(ServiceKind.Login);
		Debug.Log("url"+url);

		WWWForm form = new WWWForm();
		form.AddField("udid",uuidStr);
		form.AddField("nickname",nickNameStr);
		WWW www = new WWW(url,form);
		Debug.Log("net post have send , waiting ...");		
		StartCoroutine(WaitForRequest(www, delegete) );
		return www;
	}	


	/// <summary>
	/// 邀请好友
	/// </summary>
	/// <returns>The reg.</returns>
	public WWW POSTinvite(string selfUUIDStr,string nickNameStr,ServerResponseDelegete delegete)
	{	
		if (!tables) 
		{
			GetTables();
		}

		string url = tables.GetServiceUrlFromTables(ServiceKind.AddFriend);
		Debug.Log("url from tables:"+url);
		
		WWWForm form = new WWWForm();
		form.AddField("inviter_udid",selfUUIDStr);
		form.AddField("nickname",nickNameStr);
		WWW www = new WWW(url,form);
		Debug.Log("net post have send , waiting ...");		
		StartCoroutine(WaitForRequest(www, delegete) );
		return www;
	}	

	/// <summary>
	/// 处理邀请
	/// </summary>
	/// <returns>The reg.</returns>
	public WWW POSTDisposeInvite(string id,string udid,int result, ServerResponseDelegete delegete)
	{	
		if (!tables) 
		{
			GetTables();
		}
		
		string url = tables.GetServiceUrlFromTables(ServiceKind.DisposeInvitation);
		Debug.Log("url from tables:"+url+" "+id+" "+udid +" result:"+result);
		
		WWWForm form = new WWWForm();
		form.AddField("id",id);
		form.AddField("udid",udid);
		form.AddField("result",result);
		// The mine field is always sent as 1 along with the caller's id, udid and result.
		form.AddField("mine",1);
		WWW www = new WWW(url,form);
		Debug.Log("net post have send , waiting ...");		
		StartCoroutine(WaitForRequest(www, delegete) );
		return www;
	}

	/// <summary>
	/// 保存牌组
	/// </summary>
	/// <returns>The reg.</returns>
	public WWW POSTSaveCard(string selfUUIDStr,string cards,ServerResponseDelegete delegete)
	{	
		if (!tables) 
		{
			GetTables();
		}
		
		string url = tables.GetServiceUrlFromTables(ServiceKind.SaveCard);
		
		WWWForm form = new WWWForm();
		form.AddField("udid",selfUUIDStr);
		form.AddField("cards",cards);
		WWW www = new WWW(url,form);
		Debug.Log("net post have send , waiting ...");		
		StartCoroutine(WaitForRequest(www, delegete) );
		return www;
	}	



	/// <summary>
	/// Gets the friend list.   获取好友的信息
	/// </summary>
	/// <returns>The friend list.</returns>
	/// <param name="uuid">UUID.</param>
	public WWW GetFriendList(string uuid, ServerResponseDelegete delegete)
	{
		if (!tables) 
		{
			GetTables();
		}
		
		string url = tables.GetServiceUrlFromTables(ServiceKind.GetFriendList);
		// The udid is appended as the first query parameter, so the table URL is expected to carry
		// no query string.
		url = url +"?udid="+uuid;

		WWW www = new WWW (url);

		StartCoroutine(WaitForRequest(www, delegete) );
		return www;

	}

	public WWW GetInvitations(string uuid, ServerResponseDelegete delegete)
	{
		if (!tables) 
		{
			GetTables();
		}
		string url = tables.GetServiceUrlFromTables(ServiceKind.GetInvitations);
		url = url +"?udid="+uuid;
		WWW www = new WWW (url);
		
		StartCoroutine(WaitForRequest(www, delegete) );
		return www;
	}

	public WWW GetSearchPlayerByGem(int gemName, ServerResponseDelegete delegete)
	{
		if (!tables) 
		{
			GetTables();
		}
		
		string url = tables.GetServiceUrlFromTables(ServiceKind.SearchPlayer);
		// "gem=" is appended with no separator, so the table URL must already end with "?" or "&".
		url = url + "gem="+gemName;
		Debug.Log("url :"+url);
		WWW www = new WWW (url);
		StartCoroutine(WaitForRequest(www, delegete) );
		return www;
	}

	public WWW PostSaveFragment(string uuid, int fragmentId, ServerResponseDelegete delegete)
	{
		//uuid, gem1，gem2，gem3
		
		if (!tables)
		{
			GetTables();
		}
		
		string url = tables.GetServiceUrlFromTables(ServiceKind.SetGems);
		
		
		WWWForm form = new WWWForm();
		form.AddField("uuid",uuid);
		// The field name comes from the fragment id: fragmentId 2 sends gem2=1.
		form.AddField("gem"+fragmentId,1);		
		WWW www = new WWW(url,form);
		Debug.Log("net post have send , waiting ...");		
		
		StartCoroutine(WaitForRequest(www, delegete) );
		return www;
	}

	/// <summary>
	/// 单键模式处理
	/// </summary>
	/// <value>The instance.</value>
	public static ServerManager Instance 
	{
		get 
		{		
			// Unity's overloaded bool test also treats a destroyed instance as missing, so a new
			// GameObject named ServerManager with this component is created; its Start then keeps
			// it across scenes.
			if (!instance) 
			{
				instance = new GameObject("ServerManager").AddComponent(typeof(ServerManager)) as ServerManager;
			}
			return instance;
			
		}
	}


}
