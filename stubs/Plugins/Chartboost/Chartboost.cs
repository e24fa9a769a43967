// Stand-in for the Chartboost SDK (ads and install tracking): logs the tracked purchase.
using UnityEngine;

namespace ChartboostSDK
{
    public static class Chartboost
    {
        public static void trackInAppGooglePlayPurchaseEvent(string title, string description, string price, string currency, string productID, string purchaseData, string purchaseSignature)
        {
            Debug.Log("[Chartboost] purchase " + productID + " " + price);
        }
    }
}
