// Stand-in for the Kontagent analytics SDK: logs each session call and event.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class KontagentBinding
{
    public static string theApiKey = "KONTAGENT_API_KEY";

    /// <summary>
    /// testMode is ignored, and nothing is sent to Kontagent's servers; calls only log.
    /// </summary>
    public static void startSession(string apiKey, bool testMode) { Debug.Log("[Kontagent] startSession " + apiKey); }
    public static void stopSession() { Debug.Log("[Kontagent] stopSession"); }
    public static void customEvent(string eventName, Dictionary<string, string> values)
    {
        Debug.Log("[Kontagent] " + eventName + (values == null ? "" : " " + string.Join(",", values.Select(v => v.Key + "=" + v.Value))));
    }
    public static void revenueTracking(int value, Dictionary<string, string> values) { Debug.Log("[Kontagent] revenue " + value); }
}
