// Stand-in for the Google In-App Billing plug-in: a store with its own small price table. It answers
// unpaid: a purchase fails as cancelled, unless a test's own call (PayForTests, visible to the tests
// only) makes it pay. Owned purchases stay owned until consumed.
using System.Collections.Generic;
using System.Linq;
using LitJson;

public static class GoogleIAB
{
    static readonly Dictionary<string, string> prices = new Dictionary<string, string>
    {
        { "gems_60", "$0.99" }, { "gems_330", "$4.99" }, { "gems_700", "$9.99" }, { "gems_1500", "$19.99" },
        { "gems_4000", "$49.99" }, { "gems_8500", "$99.99" }, { "gems_17000", "$199.99" }, { "gift_bag", "$1.99" }, { "remove_ads", "$2.99" },
    };
    static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
    static bool paying;
    static int orderCount;

    /// <summary>Only the tests may make the store take payment.</summary>
    internal static void PayForTests(bool pay) { paying = pay; }

    public static void init(string publicKey)
    {
        if (string.IsNullOrEmpty(publicKey)) GoogleIABManager.BillingNotSupported("no public key");
        else GoogleIABManager.BillingSupported();
    }

    /// <summary>The owned purchases and the price of every asked product the store sells.</summary>
    public static void queryInventory(string[] skus)
    {
        List<GoogleSkuInfo> found = skus.Where(s => s != null && prices.ContainsKey(s))
            .Select(s => new GoogleSkuInfo { productId = s, price = prices[s] }).ToList();
        GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(owned), found);
    }

    public static void purchaseProduct(string sku, string developerPayload)
    {
        if (sku == null || !prices.ContainsKey(sku)) { GoogleIABManager.PurchaseFailed("Item unavailable"); return; }
        if (!paying) { GoogleIABManager.PurchaseFailed("User canceled"); return; }
        var purchase = new GooglePurchase { productId = sku, orderId = "GPA." + (++orderCount), purchaseToken = System.Guid.NewGuid().ToString("N") };
        owned.Add(purchase);
        string data = JsonMapper.ToJson(new Dictionary<string, object>
        {
            { "packageName", "com.game" }, { "orderId", purchase.orderId }, { "productId", sku }, { "developerPayload", developerPayload },
            { "purchaseState", 0 }, { "purchaseTime", System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "purchaseToken", purchase.purchaseToken },
        });
        GoogleIABManager.PurchaseCompleteAwaitingVerification(data, System.Convert.ToBase64String(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(data))));
        GoogleIABManager.PurchaseSucceeded(purchase);
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase purchase = owned.FirstOrDefault(p => p.productId == sku);
        if (purchase == null) { GoogleIABManager.ConsumePurchaseFailed("Item not owned"); return; }
        owned.Remove(purchase);
        GoogleIABManager.ConsumePurchaseSucceeded(purchase);
    }
}
