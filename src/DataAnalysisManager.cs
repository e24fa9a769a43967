/*
 * Turns purchase and charge events into text messages and writes them to the Unity log, tagged
 * with the platform given to InitDataAnalysis. Every method goes through Report, which drops the
 * message while data is null. Events sent before InitDataAnalysis are lost, not queued.
 */
using UnityEngine;

/// <summary>
/// Reports purchases and charges to the analytics service named by InitDataAnalysis; nothing is
/// reported before it.
/// </summary>
public class DataAnalysisManager
{
    private static DataAnalysisManager instance;
    public static DataAnalysisManager Instance
    {
        get
        {
            if (instance == null)
                instance = new DataAnalysisManager();
            return instance;
        }
    }

    private DataAnalysisData data;

    /// <summary>
    /// analysisData must not be null, because its appId and channelId are read here before Report's
    /// null check.
    /// </summary>
    public void InitDataAnalysis(DataAnalysisData analysisData)
    {
        data = analysisData;
        Report("init app " + data.appId + " channel " + data.channelId);
    }

    public void OnItemPurchase(string item, int number, double price)
    {
        Report("item " + item + " x" + number + " at " + price);
    }

    public void OnCurrencyChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Report("charge " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " for " + virtualCurrencyAmount + " by " + paymentType);
    }

    private void Report(string message)
    {
        // The platform tag comes from data, so this check also keeps a null data from being read.
        if (data != null)
            Debug.Log("[DataAnalysis " + data.platform + "] " + message);
    }
}
