/*
 * Runs the gem shop's Google Play purchase flow. Start either replays the static inventory caches
 * or loads product ids from the server. RequestProducts then initialises GoogleIAB, and the
 * billing callbacks query the inventory, price the gem rows and rebuild them in the store table.
 * BuyGems and BuyGemsRemoveAd ask the center server for an order id. CreateOrderCallBack stores
 * the order locally and starts the Google purchase, and purchaseCompleteAwaitingVerificationEvent
 * consumes it, pairs it with a stored order, sends the receipt and reports to tracking SDKs.
 * priceState and buyState gate each step, and the DoProductWait and DoBuyWait coroutines turn a
 * stalled step into a failure.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Collections;

using msg.to;

using System;

using DeJson;


//购买宝石元素

public class StoreBuyGems : MonoBehaviour {
    public GameObject priceLoading;		//“请求物品列表加载动画”的显示对象
    public GameObject buyLoading;		//“提交购买请求加载动画”的显示对象
    public GameObject gemItemGrid; 	//Grid Slots对象
    public GameObject gemErrorLabel;           // 错误信息静的提示框
    public GameObject failSimpleDlg;   // 弹出提示购买失败的具体原因，目前只是提示没有链接到Store

    /// <summary>
    /// Shape of the server's product configuration for cooperator "2"; GetIAPConfFromServer reads
    /// only product_id from it.
    /// </summary>
    private class GetIAPConfFromServerData
    {
        public string[] product_id;
        public int[] values;
    }
    /// <summary>
    /// Moves BeforeRequest → Requesting in RequestProducts, then to RequestSuccess in
    /// queryInventorySucceededEvent or to RequestFail when DoProductWait times out. RequestProducts
    /// runs only from BeforeRequest and BuyGems only from RequestSuccess, and nothing here sets it
    /// back to BeforeRequest.
    /// </summary>
    private PriceStateEnum priceState = PriceStateEnum.BeforeRequest;
    /// <summary>
    /// Set to Buying by BuyGems and BuyGemsRemoveAd. It becomes BuyFail through the 60-second
    /// timeout, the purchase or consume failure events, or BuyLoadingEnd. Outside code can set any
    /// value through SetBuyState. While it is Buying, BuyGems returns false.
    /// </summary>
    private BuyStateEnum buyState = BuyStateEnum.BeforeBuy;
    private List<StoreKitProduct> skProductList = new List<StoreKitProduct>();
    /// <summary>
    /// Static, so the order created by CreateOrderCallBack is still available when
    /// purchaseCompleteAwaitingVerificationEvent fires, even on another instance.
    /// </summary>
    static CreateOrderToMsg createOrderToMsg = null;

    [HideInInspector]
    public static string currIAPID = null;
    [HideInInspector]
    public static string serverAdProductId = null;
    [HideInInspector]
    public string isInFirstIAPTime;

    public enum BuyStateEnum
    {
        BeforeBuy,
        Buying,
        BuySuccess,
        BuyFail,
    }

    public enum PriceStateEnum
    {
        BeforeRequest,
        Requesting,
        RequestSuccess,
        RequestFail,
    }
    public GameObject threeSpeedInfo;

    private string storeitem_name;      //物品的名称
    private float storeitem_price;      // 物品的价格
    private string storeitem_id;        // 物品的ID
    /// <summary>
    /// Starts at 1 and is overwritten only by BuyGems. BuyGemsRemoveAd leaves it, storeitem_price
    /// and storeitem_code as the last BuyGems set them.
    /// </summary>
    private int storeitem_num = 1;
    private string storeitem_code;
    /// <summary>
    /// The localized price text of the item being bought, passed unchanged to Chartboost when the
    /// purchase completes.
    /// </summary>
    private string chartBoostNeedCurrentBugGemsPrice = string.Empty;

    /// <summary>
    /// The configuration table whose allItemDic gets its "Gem" rows replaced by the priced items
    /// from Google.
    /// </summary>
    public StoreItemListTable storeItemListTb = null;

    /// <summary>
    /// Static list of the table's "Gem" items, refilled by RequestProducts. Their priceString and
    /// isFirstIAPBonus are rewritten from the Google inventory.
    /// </summary>
    static List<StoreItem> gemItems = new List<StoreItem>();
    /// <summary>
    /// Both caches are replaced only when an inventory query returns at least one sku. Start
    /// replays them instead of going back to the network.
    /// </summary>
    static List<GooglePurchase> purchasesCache = new List<GooglePurchase>();
    static List<GoogleSkuInfo> skusCache = new List<GoogleSkuInfo>();

    void Start() {
        storeItemListTb = (StoreItemListTable)Configurations.Instance.GetTabelByTabelType(ConfigType.StoreItemListTable);
        FlurryAPI.StartTimeEvent(FlurryEvent.EnterShopEvent);

        StartCoroutine(LaterSetThisPosition());
        // Cached path: the handler runs with the old lists, consuming the cached purchases again
        // and setting priceState straight to RequestSuccess. It relies on the static gemItems
        // still holding the items from the earlier request.
        if (skusCache.Count > 0){
            AddBillingHandlers();
            queryInventorySucceededEvent(purchasesCache, skusCache);
        }else{
            this.StartCoroutine("GetIAPConfFromServer");
        }
    }

    /// <summary>
    /// Subscribes this instance to the static GoogleIABManager events. Start calls it on the cached
    /// path and RequestProducts calls it otherwise, and OnDestroy removes every one.
    /// </summary>
    private void AddBillingHandlers() {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    /// <summary>
    /// GoogleIABManager events are static and keep a reference to this instance. Every handler
    /// added in AddBillingHandlers must be removed here.
    /// </summary>
    void OnDestroy() {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    /// <summary>
    /// Fetches the product id list for the current cooperator, then starts the Google Play setup.
    /// The 10-second wait starts first. It only marks the request failed if priceState is still
    /// Requesting when it ends, as it is when the list could not be fetched.
    /// </summary>
    IEnumerator GetIAPConfFromServer()
    {
        StartCoroutine(DoProductWait(10.0f));
        var www = new WWW(ServerManager.getIAPConfUrl);
        yield return www;

        // Without an answer no ids are read, and the products are asked for all the same.
        if (string.IsNullOrEmpty(www.error) && ServerManager.cooperatorID == "2")
        {
            Deserializer deserializer = new Deserializer();
            GetIAPConfFromServerData gisiData = deserializer.Deserialize<GetIAPConfFromServerData>(www.text);

            // Index 0 is skipped, and the last id goes to serverAdProductId while the ones between
            // fill skus_A from slot 0. For example, ids [a,b,c,d,e] give skus_A[0..2] = b,c,d and
            // serverAdProductId = e.
            for (int i = 1; i < gisiData.product_id.Length; i++)
            {
                if (i < gisiData.product_id.Length - 1)
                {
                    this.skus_A[i - 1] = gisiData.product_id[i];
                }
                else
                {
                    serverAdProductId = gisiData.product_id[i];
                }
            }
        }
        else if (string.IsNullOrEmpty(www.error) && ServerManager.cooperatorID == "5")
        {
            Deserializer deserializer = new Deserializer();
            IAPINFO info = deserializer.Deserialize<IAPINFO>(www.text);

            // Same split as above, reading the ids from the "google" object of the cooperator "5"
            // response.
            for (int i = 1; i < info.google.product_id.Length; i++)
            {
                if (i < info.google.product_id.Length - 1)
                {
                    this.skus_A[i - 1] = info.google.product_id[i];
                }
                else
                {
                    serverAdProductId = info.google.product_id[i];
                }
            }
        }

        this.RequestProducts();
    }

    // 购买宝石界面需要cancel掉教程
    public void storeclosebutton() {
        LuckyDrawRewardCtrl.tutoendgivegift = true;
    }


    // 请求物品信息
    private string[] skus_A = new string[7];

    /// <summary>
    /// Builds gemItems from the table and starts billing. It returns false, doing nothing more,
    /// when a request has already begun or the table has no "Gem" rows. The inventory later queried
    /// in billingSupportedEvent uses skus_A, not the IAPIDs gathered here.
    /// </summary>
    public bool RequestProducts()
    {
        AddBillingHandlers();
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^开始requestproducts请求^^^^^^^^^^^^^^^^^^^^^^^^^^");

        // 如果正在请求价格，则不再请求。 priceState 用来判断是否进入了请求价格状态
        if (priceState != PriceStateEnum.BeforeRequest)
        {
            return false;
        }

        gemItems.Clear();
        foreach (StoreItem item in storeItemListTb.GetStoreItemList())
        {
            if (item.itemType == "Gem")
            {
                gemItems.Add(item);
            }
        }

        // Returning here leaves priceState at BeforeRequest and the loading view hidden, so the
        // running DoProductWait finds nothing to fail.
        if (gemItems.Count == 0)
        {
            Debug.LogError("Product list is empty !");
            return false;
        }
        string skus = gemItems[0].IAPID;

        for (int i = 1; i < gemItems.Count; i++)
        {
            skus += "," + gemItems[i].IAPID;
            Debug.Log("gemItems.id----------------------" + gemItems[i].positionID);
        }

        // Set before GoogleIAB.init so that DoProductWait, which is already counting, treats a
        // missing answer as a failure.
        priceState = PriceStateEnum.Requesting;
        Debug.LogWarning("Start request for products list");
        priceLoading.SetActive(true);

        string publicKey = string.Empty;

        // Any cooperator other than "2" or "5" keeps the empty key.
        if (ServerManager.cooperatorID == "2")
        {
            publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY_2";
        }
        else if (ServerManager.cooperatorID == "5")
        {
            publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY_5";
        }
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^初始化KEY^^^^^^^^^^^^^^^^^^^^^^^^^^");

        // BuyGems needs ServerManager.Instance.initCenterServerToMsg to request an order id, and
        // it calls InitCenterServer again if that is still null.
        ServerManager.Instance.InitCenterServer();

        // The result comes back through billingSupportedEvent or billingNotSupportedEvent.
        GoogleIAB.init(publicKey);

        return true;
    }

    private void billingSupportedEvent()
    {
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^初始化KEY成功^^^^^^^^^^^^^^^^^^^^^^^^^^");
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^获取商品列表^^^^^^^^^^^^^^^^^^^^^^^^^^");
        // The answer arrives through queryInventorySucceededEvent or queryInventoryFailedEvent.
        GoogleIAB.queryInventory(skus_A);
    }

    private void billingNotSupportedEvent(string error)
    {
        // Only logged. priceState stays Requesting until DoProductWait marks it failed and shows
        // the error label.
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^初始化KEY失败^^^^^^^^^^^^^^^^^^^^^^^^^^^^error is:" + error);
    }

    private void queryInventoryFailedEvent(string error)
    {
        // Only logged, so the failure surfaces through the 10-second timeout, just as when billing
        // is not supported.
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^获取商品列表失败^^^^^^^^^^^^^^^^^^^^^^^^^^^error is:" + error);
    }

    /// <summary>
    /// Started with 10 seconds by GetIAPConfFromServer and never stopped. It changes nothing unless
    /// priceState is still Requesting when the wait ends.
    /// </summary>
    private IEnumerator DoProductWait(float time)
    {
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^开始等待^^^^^^^^^^^^^^^^^^^^^^^^^^");
        yield return new WaitForSeconds(time);
        // 如果时间结束了价格还是“正在请求”，则认为请求价格失败
        if (priceState == PriceStateEnum.Requesting)
        {
            Debug.LogWarning("Store items price request time out !");
            priceState = PriceStateEnum.RequestFail;
            gemErrorLabel.SetActive(true);
            gemItemGrid.SetActive(false);
            priceLoading.SetActive(false);
        }
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^结束等待^^^^^^^^^^^^^^^^^^^^^^^^^");
    }

    //成功得到App内商品列表
    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        //程序进来先消费掉所有没消费完的
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^进入purchases.Count消费掉所有产品^^^^^^^^^^^^^^^^^^^^^^^^^");
        // Every owned purchase is consumed so that the same product can be bought again. This
        // handler also runs after purchaseSucceededEvent queries the inventory again.
        foreach (GooglePurchase p in purchases)
        {
            GoogleIAB.consumeProduct(p.productId);
        }

        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^成功获取商品列表^^^^^^^^^^^^^^^^^^^^^^^^^");
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^purchases参数为^^^^^^^^^^^^^^^^^^^^^^^^^：" + purchases.Count);
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^skus参数为^^^^^^^^^^^^^^^^^^^^^^^^^：" + skus.Count);

        for (int i = 0; i < purchases.Count; i++)
        {
            Debug.Log("-----------------GooglePurchase info---------i :" + i + "-----" + purchases[i].ToString());
        }
        for (int a = 0; a < skus.Count; a++)
        {
            Debug.Log("-----------------GoogleSkuInfo info---------a :" + a + "-----" + skus[a].ToString());
        }
        // With no skus, priceState stays Requesting and the caches keep their old lists, so a
        // running DoProductWait then marks the request failed.
        if (skus.Count > 0)
        {
            // The caches take the lists themselves, not copies, so Start later replays these exact
            // objects.
            purchasesCache = purchases;
            skusCache = skus;
            priceState = PriceStateEnum.RequestSuccess;
            gemErrorLabel.SetActive(false);
            gemItemGrid.SetActive(true);
            priceLoading.SetActive(false);

            // Every "Gem" row is removed and only the gems Google returned are added back. Gem
            // rows whose IAPID is missing from the inventory drop out of the table.
            this.RemoveStoreListItem();

            List<StoreItem> storeItemList = new List<StoreItem>();
            // Pairs each sku with gems of the same IAPID. For example, skus X and Y against gems
            // X, Y and Z give a list of X and Y, each with Google's price text.
            for (int i = 0; i < skus.Count; i++)
            {
                for (int j = 0; j < gemItems.Count; j++)
                {
                    if (skus[i].productId == gemItems[j].IAPID)
                    {
                        gemItems[j].priceString = skus[i].price;
                        Debug.Log("-----------------add item --------------------1");
                        Debug.Log("-----------------add item --------------------2");
                        // The bonus flag is cleared when the database's record count for this
                        // position is exactly 1, and kept otherwise. The database is opened only
                        // if it was closed, and then closed again, so a connection opened by a
                        // caller stays open.
                        if (gemItems[j].isFirstIAPBonus)
                        {
                            bool open = DataBaseManager.IsDBOpened;
                            if (!open)
                                DataBaseManager.instance.OpenDB();
                            bool valid = (DataBaseManager.instance.GetIAPData(gemItems[j].positionID).count == 1) ? false : true;
                            gemItems[j].isFirstIAPBonus = valid;
                            if (!open)
                                DataBaseManager.instance.CloseDB();
                        }
                        Debug.Log("-----------------add item --------------------3");
                        storeItemList.Add(gemItems[j]);
                    }
                }
            }
            UpStoreItem(storeItemList);
            // Pushes the rebuilt table to StoreManager so the shop shows the new gem rows.
            StoreManager.Instance.SetStoreItems(storeItemListTb);
        }
        else
        {
            Debug.LogError("Products request count is empty !");
        }
    }

    /// <summary>
    /// The keys are gathered before removing, because removing from a Dictionary while enumerating
    /// its Values throws InvalidOperationException.
    /// </summary>
    private void RemoveStoreListItem()
    {
        Debug.Log("先删除内存表里所有gem的项");
        List<int> itemKeys = new List<int>();
        foreach(StoreItem storeItem in storeItemListTb.allItemDic.Values)
        {
            if(storeItem.itemType == "Gem")
            {
                itemKeys.Add(storeItem.positionID);
            }
        }

        for(int i = 0; i < itemKeys.Count; i ++)
        {
            storeItemListTb.allItemDic.Remove(itemKeys[i]);
        }
    }

    /// <summary>
    /// First sorts the list in place by positionID, highest first, by swapping pairs: positions
    /// 3,1,2 become 3,2,1. Dictionary.Add throws on a key that already exists, which is why
    /// RemoveStoreListItem clears the gem keys first.
    /// </summary>
    public void UpStoreItem(List<StoreItem> storeItemList)
    {
        for (int i = 0; i < storeItemList.Count; i++)
            for (int j = i + 1; j < storeItemList.Count; j++)
            {
                if (storeItemList[i].positionID < storeItemList[j].positionID)
                {
                    StoreItem store = storeItemList[i];
                    storeItemList[i] = storeItemList[j];
                    storeItemList[j] = store;
                }
            }

        for (int i = 0; i < storeItemList.Count; i++)
        {
            storeItemListTb.allItemDic.Add(storeItemList[i].positionID, storeItemList[i]);
        }
    }

    // 需知道当前是哪个物品，以及向服务器申请订单到token
    public bool BuyGems(int positionID)
    {
        // Returns false with no side effects when prices are not loaded, a purchase is running, or
        // positionID is missing from gemItems or the table. Otherwise it shows loading, sets
        // Buying and asks for an order id. The Google purchase itself starts only in
        // CreateOrderCallBack.
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^进入BUYGems^^^^^^^^^^^^^^^^^^^^^^^^^");
        if (priceState != PriceStateEnum.RequestSuccess)
        {
            return false;
        }

        if (buyState == BuyStateEnum.Buying)
        {
            return false;
        }

        // 获取当前购买物品对应当前购买平台的ProductID 
        StoreItemListTable data = Configurations.Instance.GetTabelByTabelType(ConfigType.StoreItemListTable) as StoreItemListTable;
        StoreItem defStoreItem = data.GetStoreItemDef(positionID);

        StoreItem currRequestItem = null;
        foreach (StoreItem item in gemItems)
        {
            if (item.positionID == positionID)
            {
                currRequestItem = item;
                break;
            }
        }
        if (currRequestItem == null || defStoreItem == null)
        {
            return false;
        }
        currIAPID = currRequestItem.IAPID;
        chartBoostNeedCurrentBugGemsPrice = currRequestItem.priceString;

        buyLoading.SetActive(true);
        buyState = BuyStateEnum.Buying;
        // The coroutine is started by name so that the failure handlers can cancel it with
        // StopCoroutine("DoBuyWait").
        StartCoroutine("DoBuyWait", 60f);
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^currIAPID为^^^^^^^^^^^^^^^^^^^^^^^^^：" + currIAPID);
        storeitem_name = currIAPID;
        storeitem_num = currRequestItem.itemNum;

        //trans currRequestItem.priceString to code and price
        char[] price = currRequestItem.priceString.ToCharArray();
        // Everything before the first digit is taken as the currency code, and the rest is parsed
        // as the price. For example, "$4.99" gives code "$" and price 4.99. With no digit,
        // charIndex stays 0, the code is empty and the whole string is read as the price, in the
        // device's culture with its grouping and currency symbol ("4,99 €"); text it cannot read
        // gives price 0 and the purchase goes on.
        int charIndex = 0;
        for (int i = 0; i < price.Length; i++)
        {
            if (price[i] >= '0' && price[i] <= '9')
            {
                charIndex = i;
                break;
            }
        }
        Debug.Log(charIndex + "-----------index");
        storeitem_code = currRequestItem.priceString.Substring(0, charIndex);
        float.TryParse(currRequestItem.priceString.Substring(charIndex), System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.CurrentCulture, out storeitem_price);

        // Concatenating a bool gives "True" or "False", the text CreateOrderCallBack tests.
        isInFirstIAPTime = currRequestItem.isFirstIAPBonus +"";
                
        if (ServerManager.Instance.initCenterServerToMsg != null)
        {
            Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^进入servermanager.instance。TOMsg!=null，发送订单请求^^^^^^^^^^^^^^^^^^^^^^^^^");
            
            // For example: get_order_id_url?session_id=S&server_id=N, built from the login session
            // stored in ServerManager.
            string url = string.Format("{0}?session_id={1}&server_id={2}",
                ServerManager.Instance.initCenterServerToMsg.get_order_id_url,
                ServerManager.Instance.initLoginSessionToMsg.session_id,
                ServerManager.Instance.initLoginSessionToMsg.server_id);
            Debug.LogError("2---------BuyGems---------url:" + ServerManager.Instance.initCenterServerToMsg.get_order_id_url);
            // CreateOrderCallBack receives (status, text), and a null status is the only case it
            // acts on.
            ServerManager.Instance.GET(url, CreateOrderCallBack);
        }
        else
        {
            // No order is requested on this path, but the method still returns true and buyState
            // stays Buying. A new attempt is refused until the 60-second timeout or BuyLoadingEnd
            // ends it.
            ServerManager.Instance.InitCenterServer();
        }

        return true;
    }

    public void BuyGemsRemoveAd()
    {
        // Skips the priceState and buyState checks made by BuyGems and buys serverAdProductId. It
        // goes through the same order-id request and CreateOrderCallBack.
        currIAPID = serverAdProductId;
        buyLoading.SetActive(true);
        buyState = BuyStateEnum.Buying;
        StartCoroutine("DoBuyWait", 60f);
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^currIAPID为^^^^^^^^^^^^^^^^^^^^^^^^^：" + currIAPID);

        if (ServerManager.Instance.initCenterServerToMsg != null)
        {
            Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^进入servermanager.instance。TOMsg!=null，发送订单请求^^^^^^^^^^^^^^^^^^^^^^^^^");

            string url = string.Format("{0}?session_id={1}&server_id={2}",
                ServerManager.Instance.initCenterServerToMsg.get_order_id_url,
                ServerManager.Instance.initLoginSessionToMsg.session_id,
                ServerManager.Instance.initLoginSessionToMsg.server_id);
            Debug.LogError("2---------BuyGems---------url:" + ServerManager.Instance.initCenterServerToMsg.get_order_id_url);
            ServerManager.Instance.GET(url, CreateOrderCallBack);
        }
        else
        {
            ServerManager.Instance.InitCenterServer();
        }
    }

    /// <summary>
    /// Waits 60 seconds; if buyState is still Buying it sets BuyFail and shows the store-connection
    /// dialog. purchaseFailedEvent and consumePurchaseFailedEvent stop it, and outside calls to
    /// BuyLoadingEnd or SetBuyState make its final check do nothing.
    /// </summary>
    private IEnumerator DoBuyWait(float time)
    {
        yield return new WaitForSeconds(time);

        // 如果等待时间结束后，还在购买中，认为购买失败
        if (buyState == BuyStateEnum.Buying)
        {
            buyState = BuyStateEnum.BuyFail;
            buyLoading.SetActive(false);
            ShowBuyGemFailed(TextLocalization.GetText("UI_ConnectStoreFail_Title_String"), TextLocalization.GetText("UI_ConnectStoreFail_Content_String"));
        }
    }

    //消费orderid成功
    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        // Only logs; buyState is left as it is.
        Debug.Log("------------------消费订单成功------------purchase.orderId is:" + purchase.orderId + "-----purchase.productId is:" + purchase.productId);
    }

    private void CreateOrderCallBack(string status, string text)
    {
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^进入请求订单服务器返回回调^^^^^^^^^^^^^^^^^^^^^^^^^text is: " + text);
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^status^^^^^^^^^^^^^^^^^^^^^^^^^" + status);
        
        // A non-null status does nothing here, leaving loading shown and buyState at Buying until
        // the timeout.
        if (status == null)
        {
            Deserializer deserializer = new Deserializer();
            // Kept in the static field so that the purchase-complete handler can match stored rows
            // against this order id.
            createOrderToMsg = deserializer.Deserialize<CreateOrderToMsg>(text);
            Debug.Log("createOrderToMsg  : " + createOrderToMsg);
            Debug.Log("createOrderToMsg order_id : " + createOrderToMsg.order_id);
            DataBaseManager.instance.OpenDB();
            // Whole seconds since the Unix epoch in UTC. For example, order 42 at 1000 seconds is
            // stored under the key "1000_42".
            TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
            string time = Convert.ToInt64(span.TotalSeconds).ToString();
            // A pending row: empty purchase data, the order id, and empty product id.
            // purchaseCompleteAwaitingVerificationEvent looks for rows whose purchase data is
            // still empty.
            DataBaseManager.instance.InsertOrder(time + "_" + createOrderToMsg.order_id, string.Empty, createOrderToMsg.order_id, string.Empty);
            DataBaseManager.instance.CloseDB();

            // GetOrderID成功后才提交购买请求
            DataAnalysisManager.Instance.OnCurrencyChargeRequest(createOrderToMsg.order_id, "Gems_" + storeitem_num + (isInFirstIAPTime == "True" ? "_X2" : string.Empty), Convert.ToDouble(storeitem_price), gemItems[0].currencySymbol, 
                                                                 Convert.ToDouble(storeitem_num) * (isInFirstIAPTime == "True" ? 2 : 1), "GoogleStore");
            // Before this, the charge report is named "Gems_" plus the quantity, and "_X2" is
            // added with the quantity doubled when isInFirstIAPTime is "True". For example, 100
            // gems with the bonus give "Gems_100_X2" and 200. The currency symbol is always taken
            // from gemItems[0].
            Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^GoogleIAB.purchaseProduct发送^^^^^^^^^^^^^^^^^^^^^^^^^");
            GoogleIAB.purchaseProduct(currIAPID, createOrderToMsg.order_id);        //谷歌购买
        }
    }

    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^purchaseSucceededEvent成功去消费订单^^^^^^^^^^^^^^^^^^^^^^^^^");
        // Queries the inventory again, so queryInventorySucceededEvent consumes whatever is still
        // owned and reprices the list.
        GoogleIAB.queryInventory(skus_A);
    }

    /// <summary>
    /// The last purchase JSON parsed by purchaseCompleteAwaitingVerificationEvent.
    /// </summary>
    purchaseData_js purData;

    /// <summary>
    /// Order of work: report to Chartboost, consume the product, attach the purchase to a stored
    /// order row, send the receipt for validation, then report to the Android tracking method and,
    /// for cooperator "5", to Adjust.
    /// </summary>
    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^GoogleIAB.purchaseProduct返回成功，向服务器验证^^^^^^^^^^^^^^^^^^^^^^^^^");
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^purchaseData数据^^^^^^^^^^^^^^^^^^^^^^^^^：" + purchaseData);
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^signature数据^^^^^^^^^^^^^^^^^^^^^^^^^：" + signature);
        Debug.Log("createOrderToMsg  : " + createOrderToMsg);
        Debug.Log("createOrderToMsg order_id : " + createOrderToMsg.order_id);

        Deserializer deserializer = new Deserializer();
        purData = deserializer.Deserialize<purchaseData_js>(purchaseData);
        Debug.Log("-------------------purData:" + purData);
        Debug.Log("-----------purData.packageName: " + purData.packageName);
        Debug.Log("-----------chartBoostNeedCurrentBugGemsPrice: " + chartBoostNeedCurrentBugGemsPrice);
        Debug.Log("-----------purData.productId: " + purData.productId);
        Debug.Log("-----------purchaseData: " + purchaseData);
        Debug.Log("-----------signature: " + signature);

        ChartboostSDK.Chartboost.trackInAppGooglePlayPurchaseEvent(
            purData.packageName, 
            "1", 
            chartBoostNeedCurrentBugGemsPrice, 
            "o", 
            purData.productId, 
            purchaseData, 
            signature);

        // 为了能够继续购买下一个道具，必须执行消耗道具，重置已购买产品情况
        Debug.Log("------------------消耗当前订单---------------------purData.productId is:" + purData.productId);
        GoogleIAB.consumeProduct(purData.productId);

        string idx = string.Empty;
        bool isNormalOrder = false;
        DataBaseManager.instance.OpenDB();
        // As this class writes rows: column 0 is the key, 1 the purchase data, 2 the order id and
        // 3 the product id.
        string[][] orders = DataBaseManager.instance.SelectAllOrders();

        bool st = false;
        // First pass: a pending row with the current order id gets this purchase's data and
        // product id, and its key becomes idx.
        foreach (var row in orders)
        {
            if (createOrderToMsg != null && row[1] == string.Empty && row[2] == createOrderToMsg.order_id)
            {
                Debug.Log("--------------------in purchaseCompleteAwaitingVerificationEvent InsertOrder1-------------------------");
                idx = row[0];
                DataBaseManager.instance.UpdateOrder(row[0], purchaseData, row[2], purData.productId, null);
                Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^向数据库加入一条订单1^^^^^^^^^^^^^^^^^^^^^^^^^tempRow[0]：".ToString() + row[0] + "-----------purchaseData:" + purchaseData + "-------------tempRow[2]:" + row[2] + "--------------purchaseDatejs[0].productId:" + purData.productId);
                isNormalOrder = true;
                st = true;
                break;
            }
        }
        // Second pass, only when the first found nothing. The first pending row with a different
        // order id takes this purchase instead, and its key becomes idx.
        if(!st)
        {
            foreach (var row in orders)
            {
                if (createOrderToMsg != null && row[1] == string.Empty && row[2] != createOrderToMsg.order_id)
                {
                    Debug.Log("--------------------in purchaseCompleteAwaitingVerificationEvent InsertOrder3-------------------------");
                    idx = row[0];
                    DataBaseManager.instance.UpdateOrder(row[0], purchaseData, row[2], purData.productId, null);
                    isNormalOrder = true;
                    Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^向数据库加入一条订单2^^^^^^^^^^^^^^^^^^^^^^^^^tempRow[0]：".ToString() + row[0] + "-----------purchaseData:" + purchaseData + "-------------tempRow[2]:" + row[2] + "--------------purchaseDatejs[0].productId:" + purData.productId);
                    break;
                }
            }
        }
        
        DataBaseManager.instance.CloseDB();

        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^isNormalOrder信息^^^^^^^^^^^^^^^^^^^^^^^^^：" + isNormalOrder);

        // No pending row at all: a row keyed by the seconds alone is inserted, with the purchase
        // data and product id but no order id. No receipt is sent for it here.
        if (!isNormalOrder)
        {
            Debug.Log("----------------------isNormalOrder is false进入补单流程---------------------");
            DataBaseManager.instance.OpenDB();
            TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
            string time = Convert.ToInt64(span.TotalSeconds).ToString();
            DataBaseManager.instance.InsertOrder(time, purchaseData, string.Empty, purData.productId);
            DataBaseManager.instance.CloseDB();
        }

        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^createOrderToMsg信息^^^^^^^^^^^^^^^^^^^^^^^^^：" + createOrderToMsg);
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^isNormalOrder信息^^^^^^^^^^^^^^^^^^^^^^^^^：" + isNormalOrder);
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^idx信息^^^^^^^^^^^^^^^^^^^^^^^^^：" + idx);
        if (createOrderToMsg != null)
        {
            // The receipt goes out only when a stored row was matched, together with that row's
            // key.
            if (isNormalOrder && idx != string.Empty)
            {
                Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^发送小票给服务器^^^^^^^^^^^^^^^^^^^^^^^^^");
                ServerManager.Instance.ValidatingReceipts(purchaseData, createOrderToMsg.order_id, purData.productId, idx, false);
            }
        }
        Debug.Log("mat_android_event_start c#");
        /*Mobile app tracking*/
        string uuid = UUID.getUUID();
        Debug.Log("uuid:" + uuid);

        string item_name = purData.productId;
        Debug.Log("item_name:" + item_name);

        float unit_price = storeitem_price;
        Debug.Log("unit_price:" + unit_price);

        int iquantity = storeitem_num;
        Debug.Log("iquantity:" + iquantity);

        string reference_id = createOrderToMsg.order_id;
        Debug.Log("reference_id:" + reference_id);

        string currency_code = storeitem_code;
        Debug.Log("currency_code:" + currency_code);

        Debug.Log("-------------------unity --java--------------");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debug.Log("------------unity into java--------------");
                jo.Call("Mat_App_Event",
                        uuid,
                        item_name,
                        unit_price,
                        iquantity,
                        reference_id,
                        currency_code);
                Debug.Log("-----------java return unity");
            }
        }

        Debug.Log("----------------------adjust----------");
        // Only cooperator "5" reports revenue to Adjust, with the same price and currency code.
        if (ServerManager.cooperatorID == "5")
        {
            Debug.Log("store buy " + unit_price + "  " + currency_code);
            com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("ADJUST_PURCHASE_EVENT_TOKEN");
            adjustEvent.setRevenue(unit_price, currency_code);
            com.adjust.sdk.Adjust.trackEvent(adjustEvent);

            Debug.Log("-------------------adjust------end--------");
        }
    }

    /// <summary>
    /// Hides the purchase loading view and sets BuyFail, which makes a pending DoBuyWait do nothing
    /// and lets BuyGems run again.
    /// </summary>
    public void BuyLoadingEnd()
    {
        buyLoading.SetActive(false);
        buyState = BuyStateEnum.BuyFail;
    }

    public void ShowBuyGemFailed(string title, string content)
    {
        failSimpleDlg.SetActive(true);
        failSimpleDlg.GetComponent<SimpleDialog>().SetContent(title, content);
    }

    public void SetBuyState(BuyStateEnum state)
    {
        buyState = state;
    }

    /// <summary>
    /// DoBuyWait is stopped, so this failure only hides loading and shows no dialog.
    /// </summary>
    private void purchaseFailedEvent(string error)
    {
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^购买失败^^^^^^^^^^^^^^^^^^^^^^^^" + error);
        buyLoading.SetActive(false);
        this.StopCoroutine("DoBuyWait");
        buyState = BuyStateEnum.BuyFail;
    }

    /// <summary>
    /// Handled like a purchase failure. It also fires for the consumes started in
    /// queryInventorySucceededEvent, so it can end a purchase in progress.
    /// </summary>
    private void consumePurchaseFailedEvent(string error)
    {
        buyLoading.SetActive(false);
        this.StopCoroutine("DoBuyWait");
        buyState = BuyStateEnum.BuyFail;
    }

    /// <summary>
    /// Waits one frame, then moves the object 100 units back along local z from wherever it is
    /// after that frame.
    /// </summary>
    private IEnumerator LaterSetThisPosition()
    {
        yield return 0;
        transform.localPosition += new Vector3(0, 0, -100);
    }

    // ***************************************************************************************************
    // 谷歌充值使用的业务逻辑代码
    public class purchaseData_js
    {
        /// <summary>
        /// The fields are filled from Google's purchase JSON by the DeJson Deserializer. Only
        /// packageName and productId are read in this class.
        /// </summary>
        public string packageName;
        public string orderId;
        public string productId;
        public string developerPayload;   // 这个是我们订单购买会自动返回一个值，需要检查这个值是否与我们发送的一致
        public int purchaseState;
        public long purchaseTime;
        public string purchaseToken;
    }

    public class IAPGoogleInfo
    {
        /// <summary>
        /// Read through IAPINFO.google when the cooperator is "5"; GetIAPConfFromServer uses only
        /// product_id.
        /// </summary>
        public string[] product_id;
        public int[] gold;
    }

    public class IAPINFO
    {
        /// <summary>
        /// Matches a response whose "google" object holds the product id list.
        /// </summary>
        public IAPGoogleInfo google;
    }
}
