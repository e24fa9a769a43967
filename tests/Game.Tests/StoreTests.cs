/*
 * Drives the store through its dialogs, finding objects by the end of their hierarchy path and
 * clicking them by sending OnClick between frames. Coin and gem balances are read from TempleData.
 * Money purchases go through a GameServer on a free port and a billing class that PayForTests
 * switches to paying, and pending orders are read back from the database. The class's own Dispose
 * stops that server before the Scene base resets the engine and deletes the data folder.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The store: tabs, item info, buying with coins and gems, buying gems with money through the
/// game server and billing stand-ins, and unfinished receipts retried on the world map.</summary>
public class StoreTests : Scene, IDisposable
{
    GameServer server;

    /// <summary>
    /// Builds the path from the root as "/root/child/name" so that Find can match on its end.
    /// </summary>
    static string Path(GameObject g) { return (g.transform.parent ? Path(g.transform.parent.gameObject) : "") + "/" + g.name; }
    /// <summary>
    /// Prefixing "/" keeps "Page" from matching "CoinPage"; First throws when nothing matches and
    /// takes the earliest object in AllObjects when several do.
    /// </summary>
    static GameObject Find(string path) { return Engine.AllObjects().First(g => Path(g).EndsWith("/" + path)); }
    /// <summary>
    /// The frame before lets newly opened dialogs start, and the frame after lets the click's
    /// effects show.
    /// </summary>
    static void Click(string path) { Engine.Frame(); Find(path).SendMessage("OnClick"); Engine.Frame(); }
    static bool Shown(string path) { return Find(path).activeInHierarchy; }
    static string[][] Orders()
    {
        // Opens and closes the database around the read; each order is an array of columns, of
        // which the tests use columns 0 and 2.
        DataBaseManager.instance.OpenDB();
        string[][] orders = DataBaseManager.instance.SelectAllOrders();
        DataBaseManager.instance.CloseDB();
        return orders;
    }

    void StartServer(string cooperator)
    {
        int port;
        server = StartGameServer(out port);
        // Sets the cooperator and redirects the two URLs the gem store calls to the free port.
        ServerManager.cooperatorID = cooperator;
        ServerManager.centerServerServerUrl = "http://127.0.0.1:" + port + "/center/" + cooperator;
        ServerManager.getIAPConfUrl = "http://127.0.0.1:" + port + "/iapconf/1.0/" + cooperator;
    }

    /// <summary>
    /// Hides Scene.Dispose with new; because the class lists IDisposable again, calls through the
    /// interface reach this method, which stops the server before the base cleanup.
    /// </summary>
    public new void Dispose()
    {
        if (server != null) server.Stop();
        base.Dispose();
    }

    static void OpenStore(StoreDialogMgr.StoreTabEnum tab)
    {
        StoreManager.Instance.ShowDialog(null, null, tab);
        // 0.2 seconds lets the dialog build its pages.
        Engine.Run(0.2f);
    }

    [Fact]
    public void StoreOpensOnItsTabSwitchesTabsAndShowsItemInfo()
    {
        OpenStore(StoreDialogMgr.StoreTabEnum.Coin);
        // Only the chosen tab's page and its highlight are shown.
        Assert.True(Shown("CoinPage") && !Shown("PotionPage") && Shown("CoinTab/obj_HighLight"));
        Assert.Equal("1000 Coins", Find("CoinPage").GetComponent<StoreTabMgr>().csItemMgrs[0].itemname.text);

        Click("BombTab/obj_Button");
        Assert.True(Shown("BombPage") && !Shown("CoinPage") && !Shown("CoinTab/obj_HighLight"));
        TempleData.Instance.AddResource(StoreType.Coin, 0, true);
        Click("BombPage/Item0/obj_InfoBtn");
        StoreItemInfoWindowMgr info = Find("csItemInfo").GetComponent<StoreItemInfoWindowMgr>();
        Assert.True(info.gameObject.activeSelf);
        Assert.Equal("Bomb", info.transform.Find("label_Title").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ItemsAreBoughtWithCoinsOrConfirmedGemsAndRefusedWhenShort()
    {
        TempleData.Instance.AddResource(StoreType.Coin, 350, true);
        TempleData.Instance.AddResource(StoreType.Gem, 25, true);
        int potions = ((PotionTable)Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable)).GetPotionOwn(1001);
        OpenStore(StoreDialogMgr.StoreTabEnum.Potion);

        StoreManager.Instance.PurchaseItem(1);
        // 350 coins minus 50 left means item 1 cost 300, and it adds five of potion 1001.
        Assert.Equal(50, TempleData.Instance.GetCoins());
        Assert.Equal(potions + 5, ((PotionTable)Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable)).GetPotionOwn(1001));
        Assert.True(Find("csBuySuccDlg").activeSelf);

        StoreManager.Instance.PurchaseItem(3);
        Engine.Frame();
        // Gems are charged only after OK in the confirm dialog: the balance stays at 25 until the
        // click, then 20 is taken, leaving 5.
        Assert.Equal(25, TempleData.Instance.GetGems());
        Click("Popup_UseGemConfirmDlg(Clone)/obj_OKButton");
        Assert.Equal(5, TempleData.Instance.GetGems());

        // Item 2 needs 500 coins with only 50 owned, so the fail dialog shows the amount needed,
        // and its OK switches to the coin page without charging anything.
        StoreManager.Instance.PurchaseItem(2);
        Store_BuyFailedDlg failed = Find("csBuyFailDlg").GetComponent<Store_BuyFailedDlg>();
        Assert.True(failed.gameObject.activeSelf);
        Assert.Equal("500", failed.transform.Find("label_NeedNum").GetComponent<UILabel>().text);
        Click("csBuyFailDlg/obj_OKButton");
        Assert.True(Shown("CoinPage"));
        Assert.Equal(50, TempleData.Instance.GetCoins());
    }

    /// <summary>Opens the gem tab with the servers up (and the saved game loaded, as at start-up) and waits for the prices.</summary>
    void OpenGemStore()
    {
        // The gem assertions count from zero, so the balance has to start empty.
        Assert.Equal(0, TempleData.Instance.GetGems());
        StartServer("2");
        OpenStore(StoreDialogMgr.StoreTabEnum.Gem);
        // The extra 0.3 seconds lets the product prices arrive from the server.
        Engine.Run(0.3f);
    }

    [Fact]
    public void GemsBoughtWithMoneyAreCreditedWithTheFirstPurchaseBonusOnceAndInAReopenedStore()
    {
        // On a device whose culture writes prices otherwise, the store's "$4.99" is still bought.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
        OpenGemStore();
        // Under the French culture the label still shows the table's dollar text.
        Assert.Equal("$4.99", Find("GemPage").GetComponent<StoreTabMgr>().csItemMgrs[1].label_CostNum.text);

        StoreManager.Instance.PurchaseItem(7);
        Engine.Run(0.3f);
        // Before PayForTests switches billing and the server to paying, the purchase credits
        // nothing.
        Assert.Equal(0, TempleData.Instance.GetGems());

        GoogleIAB.PayForTests(true);
        server.PayForTests(true);
        StoreManager.Instance.PurchaseItem(7);
        Engine.Run(0.3f);
        // The first money purchase of item 7 credits 330 plus the 330 first-purchase bonus; the
        // next one, in a reopened store, credits only 330, and GetCostGems then reports 990.
        Assert.Equal(330 + 330, TempleData.Instance.GetGems());
        StoreManager.Instance.OnCloseButtonClick();
        OpenStore(StoreDialogMgr.StoreTabEnum.Gem);
        StoreManager.Instance.PurchaseItem(7);
        Engine.Run(0.3f);
        Assert.Equal(660 + 330, TempleData.Instance.GetGems());
        Assert.Equal(990, TempleData.Instance.GetCostGems());

        // Closed before the server confirms, the store still credits the gems and reports the sale.
        StoreManager.Instance.PurchaseItem(7);
        Engine.Frame();
        StoreManager.Instance.OnCloseButtonClick();
        // Closing the store one frame after buying still credits 330 and logs revenue 499, the
        // 4.99 price in cents.
        Assert.Contains("[Kontagent] revenue 499", Console(() => Engine.Run(0.3f)));
        Assert.Equal(990 + 330, TempleData.Instance.GetGems());
    }

    [Fact]
    public void WithoutTheProductListTheGemTabShowsItsErrorAfterTheWait()
    {
        StartServer("2");
        // Port 1 on loopback has no listener in the test, so the product list never arrives.
        ServerManager.getIAPConfUrl = "http://127.0.0.1:1/iapconf";
        OpenStore(StoreDialogMgr.StoreTabEnum.Gem);
        // The loading indicator shows first, and after ten seconds it gives way to the error
        // label.
        Assert.True(Shown("priceLoading") && !Shown("gemErrorLabel"));
        Engine.Run(10f);
        Assert.True(Shown("gemErrorLabel") && !Shown("priceLoading"));
    }

    [Fact]
    public void AReceiptTheServerRefusesCreditsNothingAndDropsItsOrder()
    {
        OpenGemStore();
        StoreManager.Instance.PurchaseItem(7);
        Engine.Run(0.3f);
        // Single fails unless the unpaid purchase left exactly one pending order.
        string[] order = Orders().Single();
        // A made-up receipt is sent with the order's columns 2 and 0; the server refuses it, so no
        // gems are credited and the order is deleted.
        ServerManager.Instance.ValidatingReceipts("{\"productId\":\"gems_330\",\"orderId\":\"FAKE1\"}", order[2], "gems_330", order[0]);
        Engine.Run(0.3f);
        Assert.Equal(0, TempleData.Instance.GetGems());
        Assert.Empty(Orders());
    }

    [Fact]
    public void RemovingAdsIsBoughtAndAServerDownCreditsNothing()
    {
        OpenGemStore();
        GoogleIAB.PayForTests(true);
        server.PayForTests(true);
        // The ad-removal purchase is called straight on the gem page's StoreBuyGems, and success
        // sets RemoveAd to 1.
        Find("GemPage").GetComponent<StoreBuyGems>().BuyGemsRemoveAd();
        Engine.Run(0.3f);
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAd"));

        server.Stop();
        StoreManager.Instance.PurchaseItem(6);
        // With the server stopped, 61 seconds pass before the failure dialog is checked and the
        // balance is still zero.
        Engine.Run(61f);
        Assert.Equal(0, TempleData.Instance.GetGems());
        Assert.True(Find("failSimpleDlg").activeSelf);
    }

    [Fact]
    public void AGiftBagReceiptLeftWithoutOrderIsRetriedOnTheWorldMapAfterANetworkError()
    {
        OpenGemStore();
        // Only the server is switched to pay; the receipt goes straight into the database and
        // never passes through billing.
        server.PayForTests(true);
        // The saved bag contents give 100 coins and 5 gems, which match the final balances.
        PlayerPrefs.SetString("LimitedGiftBagJsonData", "{\"data\":[[{\"type\":2,\"id\":0,\"num\":100},{\"type\":3,\"id\":0,\"num\":5}]]}");
        string receipt = "{\"packageName\":\"com.game\",\"orderId\":\"GPA.7\",\"productId\":\"gift_bag\",\"developerPayload\":\"o0\"}";
        DataBaseManager.instance.OpenDB();
        DataBaseManager.instance.InsertOrder("1500000000", receipt, string.Empty, "gift_bag");
        DataBaseManager.instance.CloseDB();
        string pay = ServerManager.Instance.initCenterServerToMsg.get_pay_call_url;
        // The pay-call URL is swapped for an unreachable one so the first retry meets a network
        // error, and it is restored after 37 seconds.
        ServerManager.Instance.initCenterServerToMsg.get_pay_call_url = "http://127.0.0.1:1/pay";

        Application.LoadLevel("WorldMap");
        Engine.Run(37f);
        Assert.Equal(0, TempleData.Instance.GetGems());
        ServerManager.Instance.initCenterServerToMsg.get_pay_call_url = pay;
        // After the restore, 31 more seconds let the retry succeed; success credits the bag, marks
        // it bought and removes the order.
        Engine.Run(31f);
        Assert.Equal(new[] { 100, 5, 1 }, new[] { TempleData.Instance.GetCoins(), TempleData.Instance.GetGems(), PlayerPrefs.GetInt("HasLimitedGiftBagBought") });
        Assert.Empty(Orders());
    }
}
