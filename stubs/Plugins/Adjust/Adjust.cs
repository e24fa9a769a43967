// Stand-in for the Adjust SDK (install and revenue tracking): logs the start and each tracked event.
using System;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Sandbox, Production }
    public enum AdjustLogLevel { Verbose, Debug, Info, Warn, Error, Assert }

    public class AdjustAttribution
    {
        public string trackerName, trackerToken, network, campaign, adgroup, creative;
    }

    public class AdjustConfig
    {
        internal string appToken;
        internal AdjustEnvironment environment;
        public AdjustConfig(string appToken, AdjustEnvironment environment) { this.appToken = appToken; this.environment = environment; }
        /// <summary>
        /// The three setters in this stub store nothing, so the log level and start setting change
        /// nothing and the attribution delegate is never called, unlike the Adjust SDK.
        /// </summary>
        public void setStartAutomatically(bool startAutomatically) { }
        public void setLogLevel(AdjustLogLevel logLevel) { }
        public void setAttributionChangedDelegate(Action<AdjustAttribution> attributionChangedDelegate, string sceneName = "Adjust") { }
    }

    public class AdjustEvent
    {
        internal string eventToken;
        internal double revenue;
        internal string currency;
        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
        public void setRevenue(double amount, string currency) { revenue = amount; this.currency = currency; }
    }

    public static class Adjust
    {
        public static void start(AdjustConfig config) { Debug.Log("[Adjust] start " + config.appToken + " " + config.environment); }
        public static void trackEvent(AdjustEvent adjustEvent) { Debug.Log("[Adjust] event " + adjustEvent.eventToken + " " + adjustEvent.revenue + " " + adjustEvent.currency); }
    }
}
