// Stand-in for the Flurry analytics SDK: logs each session setting and event.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Flurry
{
    /// <summary>
    /// No session is opened here and nothing is sent to Flurry's service; the key is only written
    /// to the log.
    /// </summary>
    public static void startSession(string apiKey) { Debug.Log("[Flurry] startSession " + apiKey); }
    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool timed)
    {
        Debug.Log("[Flurry] " + (timed ? "timed " : "") + eventName + (parameters == null ? "" : " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value))));
    }
    public static void endTimedEvent(string eventName) { Debug.Log("[Flurry] end " + eventName); }
    public static void setSessionReportsOnPauseEnabled(bool enabled) { Debug.Log("[Flurry] session reports on pause " + enabled); }
    public static void setSessionReportsOnCloseEnabled(bool enabled) { Debug.Log("[Flurry] session reports on close " + enabled); }
}
