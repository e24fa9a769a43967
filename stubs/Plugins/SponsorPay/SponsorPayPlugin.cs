// Stand-in for the SponsorPay (Fyber) SDK's Unity plugin and the ad network behind it, in memory:
// credentials from Start, an offer wall whose completed offers credit the user's virtual currency,
// rewarded videos (always in stock) that close finished and credit it too, interstitials, and the
// virtual currency server, which answers the delta of coins credited since the user's last request.
// Answers come on later frames, as the native SDK's messages do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SponsorPay
{
    public class SponsorPayPlugin
    {
        /// <summary>The network's offers on the wall: id and payout in the app's currency.</summary>
        static readonly Dictionary<string, double> offers = new Dictionary<string, double> { { "1", 10 }, { "2", 25 }, { "3", 50 } };
        /// <summary>
        /// The real network sets each video's payout per campaign, but here every finished video
        /// credits this fixed amount.
        /// </summary>
        const double videoPayout = 5;
        const float videoSeconds = 15f, interstitialSeconds = 5f;

        /// <summary>What the network keeps for one user of one app.</summary>
        class Account
        {
            public readonly List<double> transactions = new List<double>();
            public int answered;
            public readonly HashSet<string> completedOffers = new HashSet<string>();
            public readonly HashSet<string> actions = new HashSet<string>();
        }
        /// <summary>
        /// Accounts live only in this static dictionary for the life of the process, whereas the
        /// real network keeps them on its servers.
        /// </summary>
        static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();

        readonly SponsorPayPluginMonoBehaviour host;
        readonly Dictionary<string, string> credentials = new Dictionary<string, string>();
        readonly Dictionary<string, string> parameters = new Dictionary<string, string>();
        string lastToken;
        bool logging;
        SPLogLevel logLevel = SPLogLevel.Info;
        bool vcsNotifications = true, rewardNotification = true;
        string wallToken, wallCurrency;
        bool videoReady, videoPlaying, videoQueryVCS, interstitialReady;
        string videoToken, videoCurrencyName, videoCurrencyId;

        public event Action<SuccessfulCurrencyResponse> OnSuccessfulCurrencyRequestReceived;
        public event Action<RequestError> OnDeltaOfCoinsRequestFailed;
        public event Action<bool> OnBrandEngageRequestResponseReceived;
        public event Action<string> OnBrandEngageRequestErrorReceived;
        public event Action<string> OnBrandEngageResultReceived;
        public event Action<string> OnOfferWallResultReceived;
        public event Action<string> OnNativeExceptionReceived;
        public event Action<bool> OnInterstitialRequestResponseReceived;
        public event Action<string> OnInterstitialRequestErrorReceived;
        public event Action<string> OnInterstitialStatusCloseReceived;
        public event Action<string> OnInterstitialStatusErrorReceived;

        internal SponsorPayPlugin(SponsorPayPluginMonoBehaviour host) { this.host = host; }

        public void EnableLogging(bool enable) { logging = enable; }
        public void SetLogLevel(SPLogLevel level) { logLevel = level; }
        void Log(string text) { if (logging && logLevel <= SPLogLevel.Debug) Debug.Log("[SponsorPay] " + text); }

        public void AddParameters(Dictionary<string, string> added)
        {
            // The real SDK sends custom parameters with its requests, but here they are only
            // stored and logged.
            foreach (KeyValuePair<string, string> p in added) parameters[p.Key] = p.Value;
            Log("parameters " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value)));
        }

        /// <summary>Starts a session for the app and user; gives the credentials token that later calls may name.</summary>
        public string Start(string appId, string userId, string securityToken)
        {
            if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(userId)) throw new ArgumentException("SponsorPay: appId and userId are required");
            string token = "cred-" + (credentials.Count + 1);
            credentials[token] = appId + "/" + userId;
            lastToken = token;
            Log("started " + appId + " for " + userId + ", credentials " + token);
            return token;
        }

        /// <summary>The account a credentials token names (null or empty: the last started), or null after a native exception.</summary>
        Account Resolve(string token, Action<string> fail = null)
        {
            if (string.IsNullOrEmpty(token)) token = lastToken;
            if (token == null || !credentials.ContainsKey(token))
            {
                string message = token == null ? "the SDK was not started" : "no credentials for token " + token;
                host.Later(0, () => { if (fail != null) fail(message); else if (OnNativeExceptionReceived != null) OnNativeExceptionReceived(message); });
                return null;
            }
            Account account;
            if (!accounts.TryGetValue(credentials[token], out account)) accounts[credentials[token]] = account = new Account();
            return account;
        }

        // Offer wall

        public void LaunchOfferWall(string credentialsToken, string currencyName, string placementId)
        {
            // placementId is ignored here, as it is for videos and interstitials, whereas the real
            // SDK uses it to pick the placement.
            if (wallToken != null || Resolve(credentialsToken) == null) return;
            wallToken = string.IsNullOrEmpty(credentialsToken) ? lastToken : credentialsToken;
            wallCurrency = currencyName;
            Account account = Resolve(wallToken);
            Log("offer wall open: " + string.Join(", ", offers.Where(o => !account.completedOffers.Contains(o.Key))
                .Select(o => "offer " + o.Key + " pays " + o.Value + " " + currencyName)));
        }

        internal void CompleteOffer(string offerId)
        {
            Account account = wallToken == null ? null : Resolve(wallToken);
            if (account == null || !offers.ContainsKey(offerId) || !account.completedOffers.Add(offerId))
            {
                Log("offer " + offerId + " cannot be completed");
                return;
            }
            account.transactions.Add(offers[offerId]);
            Log("offer " + offerId + " completed: " + offers[offerId] + " " + wallCurrency + " credited");
        }

        internal void CloseOfferWall()
        {
            if (wallToken == null) return;
            wallToken = null;
            Log("offer wall closed");
            host.Later(0, () => { if (OnOfferWallResultReceived != null) OnOfferWallResultReceived("1"); });
        }

        // Virtual currency server

        /// <summary>Asks for the currency credited since the last answered request.</summary>
        public void RequestNewCoins(string credentialsToken, string currencyName, string currencyId)
        {
            Account account = Resolve(credentialsToken, message =>
            {
                if (OnDeltaOfCoinsRequestFailed != null) OnDeltaOfCoinsRequestFailed(new RequestError { Type = "INVALID_CREDENTIALS", Code = "401", Message = message });
            });
            if (account == null) return;
            var response = new SuccessfulCurrencyResponse
            {
                DeltaOfCoins = account.transactions.Skip(account.answered).Sum(),
                LatestTransactionId = account.transactions.Count == 0 ? "NO_TRANSACTION" : "tx-" + account.transactions.Count,
                CurrencyId = string.IsNullOrEmpty(currencyId) ? "DEFAULT" : currencyId,
                CurrencyName = currencyName
            };
            account.answered = account.transactions.Count;
            Log("delta of coins " + response.DeltaOfCoins + ", latest transaction " + response.LatestTransactionId);
            host.Later(0, () =>
            {
                if (vcsNotifications && response.DeltaOfCoins > 0) Log("notification: you earned " + response.DeltaOfCoins + " " + currencyName);
                if (OnSuccessfulCurrencyRequestReceived != null) OnSuccessfulCurrencyRequestReceived(response);
            });
        }

        public void ShowVCSNotifications(bool show) { vcsNotifications = show; }

        public void ReportActionCompletion(string actionId) { ReportActionCompletion(null, actionId); }

        public void ReportActionCompletion(string credentialsToken, string actionId)
        {
            Account account = Resolve(credentialsToken);
            if (account != null && account.actions.Add(actionId)) Log("action " + actionId + " reported");
        }

        // Rewarded video (Brand Engage)

        public void RequestBrandEngageOffers(string credentialsToken, string currencyName, bool queryVCS, string currencyId, string placementId)
        {
            if (Resolve(credentialsToken) == null) return;
            if (videoPlaying)
            {
                host.Later(0, () => { if (OnBrandEngageRequestErrorReceived != null) OnBrandEngageRequestErrorReceived("a video is playing"); });
                return;
            }
            videoToken = credentialsToken;
            videoCurrencyName = currencyName;
            videoCurrencyId = currencyId;
            videoQueryVCS = queryVCS;
            // The real network can answer false when it has no video to offer, but this answer is
            // always true.
            host.Later(0, () =>
            {
                videoReady = true;
                Log("video offers available");
                if (OnBrandEngageRequestResponseReceived != null) OnBrandEngageRequestResponseReceived(true);
            });
        }

        /// <summary>Plays the requested video; it closes finished, credits its payout and, if asked, queries the currency server.</summary>
        public void StartBrandEngage()
        {
            if (!videoReady || videoPlaying)
            {
                host.Later(0, () => { if (OnBrandEngageResultReceived != null) OnBrandEngageResultReceived("ERROR"); });
                return;
            }
            videoReady = false;
            videoPlaying = true;
            string token = videoToken, currencyName = videoCurrencyName, currencyId = videoCurrencyId;
            bool queryVCS = videoQueryVCS;
            Log("video playing");
            // The real player can close a video early with CLOSE_ABORTED, but here every video
            // runs the full 15 seconds and closes finished.
            host.Later(videoSeconds, () =>
            {
                videoPlaying = false;
                Account account = Resolve(token);
                if (account != null) account.transactions.Add(videoPayout);
                if (rewardNotification) Log("notification: video finished, " + videoPayout + " " + currencyName + " earned");
                if (OnBrandEngageResultReceived != null) OnBrandEngageResultReceived("CLOSE_FINISHED");
                if (queryVCS) RequestNewCoins(token, currencyName, currencyId);
            });
        }

        public void ShowBrandEngageRewardNotification(bool show) { rewardNotification = show; }

        // Interstitial

        public void RequestInterstitialAds(string credentialsToken, string placementId)
        {
            if (Resolve(credentialsToken, message => { if (OnInterstitialRequestErrorReceived != null) OnInterstitialRequestErrorReceived(message); }) == null) return;
            // Every request succeeds on the next frame here, whereas the real network may have no
            // interstitial to fill.
            host.Later(0, () =>
            {
                interstitialReady = true;
                if (OnInterstitialRequestResponseReceived != null) OnInterstitialRequestResponseReceived(true);
            });
        }

        public void ShowInterstitialAd()
        {
            if (!interstitialReady)
            {
                host.Later(0, () => { if (OnInterstitialStatusErrorReceived != null) OnInterstitialStatusErrorReceived("no interstitial was requested"); });
                return;
            }
            interstitialReady = false;
            Log("interstitial shown");
            // Every interstitial closes after a fixed 5 seconds with the same reason, whereas the
            // real closing time and reason depend on the player.
            host.Later(interstitialSeconds, () => { if (OnInterstitialStatusCloseReceived != null) OnInterstitialStatusCloseReceived("ReasonUserClosedAd"); });
        }
    }
}
