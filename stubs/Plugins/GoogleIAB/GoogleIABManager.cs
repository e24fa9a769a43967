// Stand-in for the Google In-App Billing plug-in: the object that raises the billing events, one frame
// after the call that caused them, as the plug-in's messages from Java arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    /// <summary>
    /// This stub never raises queryInventoryFailedEvent, because its queryInventory always answers
    /// with success; the real plug-in raises it when the inventory query fails.
    /// </summary>
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    static GoogleIABManager instance;
    readonly Queue<Action> pending = new Queue<Action>();

    static void Raise(Action raise)
    {
        if (instance == null)
        {
            instance = new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
            DontDestroyOnLoad(instance.gameObject);
        }
        instance.pending.Enqueue(raise);
    }

    void Update()
    {
        for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
    }

    internal static void BillingSupported() { Raise(() => billingSupportedEvent?.Invoke()); }
    internal static void BillingNotSupported(string error) { Raise(() => billingNotSupportedEvent?.Invoke(error)); }
    internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { Raise(() => queryInventorySucceededEvent?.Invoke(purchases, skus)); }
    internal static void PurchaseCompleteAwaitingVerification(string data, string signature) { Raise(() => purchaseCompleteAwaitingVerificationEvent?.Invoke(data, signature)); }
    internal static void PurchaseSucceeded(GooglePurchase purchase) { Raise(() => purchaseSucceededEvent?.Invoke(purchase)); }
    internal static void PurchaseFailed(string error) { Raise(() => purchaseFailedEvent?.Invoke(error)); }
    internal static void ConsumePurchaseSucceeded(GooglePurchase purchase) { Raise(() => consumePurchaseSucceededEvent?.Invoke(purchase)); }
    internal static void ConsumePurchaseFailed(string error) { Raise(() => consumePurchaseFailedEvent?.Invoke(error)); }
}
