/*
 * Wraps the ad plugin in a persistent singleton. InitFyber does anything only when
 * ServerManager.cooperatorID is "2": it takes the plugin instance, subscribes this object's
 * handlers and calls startSDK, which starts the plugin and at once requests video offers. The
 * public wrappers forward to the plugin, so sponsorPayPlugin must be set first, and they pass the
 * stored credentials token while overrideCredentials is true. The handlers keep mbeOffersStatus
 * and interstitialAdStatus for other components to read. A missing video, a video error or a
 * native exception triggers a new video request, so one request stays pending.
 */
using UnityEngine;
using System.Collections.Generic;

using SponsorPay;


public class FyberManagerControl : MonoBehaviour {
	
	public Vector2 windowMargin;
	public Vector2 listMargin;
	
	// Game Variables
	public string appId = "YOUR_APP_ID";
	/// <summary>
	/// securityToken, together with appId above, is handed to the plugin's Start call in startSDK.
	/// </summary>
	public string securityToken = "YOUR_SECURITY_TOKEN";
	/// <summary>
	/// Overwritten with UUID.getUUID() in startSDK, so this value only matters until the SDK
	/// starts.
	/// </summary>
	public string userId = "test_user_id_1";
	
	public string customCurrencyName = "TestCoins";
	public string placementId="1";
	public string currencyId = string.Empty;
	
	/// <summary>
	/// Text built by the two currency handlers; it is only stored here.
	/// </summary>
	private string coinsLabel = string.Empty;
	
	private string actionId = string.Empty;
	
	// Testing SponsorPayPlugin.CredentialsToken
	private string credentialsToken = string.Empty;
	
	private bool showNotification = true;
    private bool toggleOn = true;
    /// <summary>
    /// Private and never reassigned, so every wrapper below always takes the branch that passes
    /// credentialsToken.
    /// </summary>
    private bool overrideCredentials = true;
	public SponsorPayPlugin sponsorPayPlugin;

	
	/// <summary>
	/// Set true when the plugin reports video offers available, and false on any video result,
	/// error or empty response. ShowVideoControl.PanelControl hides its button while this is false.
	/// </summary>
	public  bool mbeOffersStatus = false;	
	/// <summary>
	/// Same pattern for interstitial ads: true only after a response with ads available, false
	/// after an error, an empty response, or a close or error status.
	/// </summary>
	public  bool interstitialAdStatus = false;

	private bool mbeShowNotification = true;
	private bool mbeToggleOn = false;
	private bool mbeVCStoggleOn = false; 
	/// <summary>
	/// Passed as the notification argument of every video offer request in requestMBEOffers.
	/// </summary>
	private bool mbeVCSshowNotification = true;

	#region  singleton
	
	private static FyberManagerControl instance;
	
	/// <summary>
	/// Lazily resolves the singleton: first from the cached field, then from a scene object named
	/// FyberManagerControl, and only then by creating one. AddComponent runs Awake, which already
	/// stores the instance before GetComponent reads it again.
	/// </summary>
	public static FyberManagerControl Instance
	{
		get
		{
			if(instance==null)
			{
				GameObject go=GameObject.Find("FyberManagerControl");
				if(go==null)
				{
					go=new GameObject("FyberManagerControl");
					go.name="FyberManagerControl";
					DontDestroyOnLoad(go);
					go.AddComponent<FyberManagerControl>();
					
				}
				instance=go.GetComponent<FyberManagerControl>();
			}
			
			return instance;
		}
	}
	
	#endregion
	/// <summary>
	/// Any copy that wakes takes over the static instance, so if two exist, the one that woke last
	/// wins.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad (gameObject);
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	public void InitFyber(){
	
		// Only this cooperator id gets the plugin set up. For any other value nothing is
		// initialised and sponsorPayPlugin keeps whatever it held.
		if(ServerManager.cooperatorID == "2")
		{//cool
		
			Debug.Log("init fyber_Sdk---------------------------------");
                // We obtain a reference to the plugin instance.
                sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;

                // We enable the plugin's logging mechanism and set the logging message level we want.
                sponsorPayPlugin.EnableLogging(true);
                sponsorPayPlugin.SetLogLevel(SponsorPay.SPLogLevel.Debug);

                // We add Event handlers for the plugin's events
                // For Virtual Currency Service requests
                sponsorPayPlugin.OnSuccessfulCurrencyRequestReceived += OnSuccessfulCurrencyRequestReceived;
                sponsorPayPlugin.OnDeltaOfCoinsRequestFailed += OnSPDeltaOfCoinsRequestFailed;

                // For Brand Engage requests
                sponsorPayPlugin.OnBrandEngageRequestResponseReceived += OnSPBrandEngageResponseReceived;
                sponsorPayPlugin.OnBrandEngageRequestErrorReceived += OnSPBrandEngageErrorReceived;

                // For notifying native exceptions
                sponsorPayPlugin.OnNativeExceptionReceived += OnNativeExceptionReceivedFromSDK;

                sponsorPayPlugin.OnOfferWallResultReceived += OnOFWResultReceived;
                sponsorPayPlugin.OnBrandEngageResultReceived += OnMBEResultReceived;
                // For Interstitial
                sponsorPayPlugin.OnInterstitialRequestResponseReceived += OnSPInterstitialResponseReceived;
                sponsorPayPlugin.OnInterstitialRequestErrorReceived += OnSPInterstitialErrorReceived;

                //For Interstitial status information
                sponsorPayPlugin.OnInterstitialStatusCloseReceived += OnSPInterstitialStatusCloseReceived;
                sponsorPayPlugin.OnInterstitialStatusErrorReceived += OnSPInterstitialStatusErrorReceived;

                // We add some of our additional parameters to the plugin from the set of parameters to include with its 
                // requests.
                Dictionary<string, string> additionalParams = new Dictionary<string, string>();
                additionalParams.Add("additional_param", "WOOT");
                additionalParams.Add("another_one", "ImHERE");

                // The extra parameters are added before startSDK starts the plugin, so they
                // accompany its requests from the first one.
                sponsorPayPlugin.AddParameters(additionalParams);

            startSDK();
			
			
		}
		
	}
	
	void OnGUI() {

	}
	
	
	
	//SponsorPay's API start
	public void startSDK(){
        // The user id is fetched from UUID.getUUID() on every start, replacing the inspector
        // value.
        userId = UUID.getUUID();
		// We start our plugin instance.
		string token = sponsorPayPlugin.Start(appId,userId,securityToken);
		
		// A null or empty token from Start is stored as an empty string, so later calls receive ""
		// rather than null.
		credentialsToken = (!string.IsNullOrEmpty(token)) ? token : string.Empty;
        // Requesting videos right after start lets mbeOffersStatus become true before
        // ShowVideoControl.PanelControl checks it.
        requestMBEOffers();
	}
	
	
	public void launchUserSegmentation() {
		// Loads the scene at build index 1.
		Application.LoadLevel(1);	
	}

	
	public void launchOfferWall() {
		if(overrideCredentials)
		{
			sponsorPayPlugin.LaunchOfferWall(credentialsToken, customCurrencyName, placementId);
		}
		else
		{
			sponsorPayPlugin.LaunchOfferWall(null, customCurrencyName, placementId);
		}
	}

	
	public void requestNewCoins(){
		if(overrideCredentials)
		{
			// The reply comes back through OnSuccessfulCurrencyRequestReceived or
			// OnSPDeltaOfCoinsRequestFailed, here and in any other subscribed component.
			sponsorPayPlugin.RequestNewCoins(credentialsToken, customCurrencyName,currencyId);
		}
		else
		{
			sponsorPayPlugin.RequestNewCoins(null, customCurrencyName,currencyId);
		}
	}

	public void showVCSNotification(bool shownNotification) {
		sponsorPayPlugin.ShowVCSNotifications(shownNotification);	
	}

	public void reportActionCompletion(string actionId) {
		if(overrideCredentials)
		{
			sponsorPayPlugin.ReportActionCompletion(credentialsToken, actionId);
		}
		else
		{
			sponsorPayPlugin.ReportActionCompletion(actionId);
		}
	}
	
	

	
	/// <summary>
	/// The outcome comes back through OnSPBrandEngageResponseReceived or
	/// OnSPBrandEngageErrorReceived, and both of them can call this method again.
	/// </summary>
	public void requestMBEOffers(){
		Debug.Log("------------------requestMBEOffers开始请求视频-------------------overrideCredentials is"+overrideCredentials);
		if(overrideCredentials)
		{
			Debug.Log("------------------requestMBEOffers开始请求视频-------------------1");
			sponsorPayPlugin.RequestBrandEngageOffers(credentialsToken, customCurrencyName, mbeVCSshowNotification, currencyId, placementId);
			Debug.Log("------------------requestMBEOffers开始请求视频-------------------2");
		}
		else
		{	
			Debug.Log("------------------requestMBEOffers开始请求视频-------------------3");
			sponsorPayPlugin.RequestBrandEngageOffers(null, customCurrencyName, mbeVCSshowNotification, currencyId, placementId);
			Debug.Log("------------------requestMBEOffers开始请求视频-------------------4");
		}
		
	}

	public void showMBERewardNotification(bool showRewardNotification) {
		sponsorPayPlugin.ShowBrandEngageRewardNotification (showRewardNotification);
	}

	public void startMBE(){
		Debug.Log ("---------------startMBE显示视频------------------1");
		// Plays the video that was already requested. The outcome arrives as a string through
		// OnBrandEngageResultReceived, which both this class and ShowVideoControl handle.
		sponsorPayPlugin.StartBrandEngage ();
		Debug.Log ("---------------startMBE显示视频------------------2");
	}
	
	//For Interstitial Ad
	public void requestInterstitialAds(){
		if(overrideCredentials)
		{
			// The outcome arrives through OnSPInterstitialResponseReceived or
			// OnSPInterstitialErrorReceived, which set interstitialAdStatus.
			sponsorPayPlugin.RequestInterstitialAds(credentialsToken,placementId);
		}
		else
		{
			sponsorPayPlugin.RequestInterstitialAds(null,placementId);
		}
		
		
	}
	
	public void showInterstitialAd(){
		sponsorPayPlugin.ShowInterstitialAd();
	}
	//SponsorPay's API end
	
	

	public void OnNativeExceptionReceivedFromSDK(string message) {		
		// A native exception reported by the SDK is answered by asking for video offers again.
		requestMBEOffers ();
	}
	
	public void OnOFWResultReceived(string message) {
	} 

	public void OnMBEResultReceived(string message) {
		// Any video result marks the offer as used. A new request must succeed before the status
		// turns true again.
		mbeOffersStatus = false;
	} 
	
	public void OnSPInterstitialStatusCloseReceived(string closeReason) {
		interstitialAdStatus = false;	
	} 
	
	public void OnSPInterstitialStatusErrorReceived(string message){
		interstitialAdStatus = false;	
	}
	
	// Success: Received round trip response
	public void OnSuccessfulCurrencyRequestReceived(SuccessfulCurrencyResponse response)
	{
		// The reply is only stored here as text. ShowOfferControl and ShowVideoControl subscribe
		// to the same event and grant the reward.
		coinsLabel = "Delta of coins: " + response.DeltaOfCoins.ToString() + ". Transaction ID: " + response.LatestTransactionId + ".\n" +
			"Curreny ID: " + response.CurrencyId + ". Currency Name: " + response.CurrencyName + "";
	}

	
	// Error
	public void OnSPDeltaOfCoinsRequestFailed(RequestError error)
	{
		
		coinsLabel = string.Format("Delta of coins request failed.\nError Type: {0}\nError Code: {1}\nError Message: {2}", 
		                  error.Type, error.Code, error.Message);
	}

	public void OnSPBrandEngageResponseReceived(bool offersAvailable) {
		Debug.Log ("--------------------in FyberManagerControl OnSPBrandEngageResponseReceived-------------------------1-----offersAvailable is:"+offersAvailable);
		
		if (offersAvailable) {
			Debug.Log("--------------------in FyberManagerControl OnSPBrandEngageResponseReceived-------------------------2");
			mbeOffersStatus = true;
			
			
		}
		else{
			Debug.Log("--------------------in FyberManagerControl OnSPBrandEngageResponseReceived-------------------------3");
			mbeOffersStatus = false;
			
			// With no offer available, a new request is sent at once, so repeated empty replies
			// keep requests going until an offer appears.
			requestMBEOffers();
		}
		Debug.Log("--------------------in FyberManagerControl OnSPBrandEngageResponseReceived-------------------------4");
	}
 
	public void OnSPBrandEngageErrorReceived(string message) {
		Debug.Log("--------------------in FyberManagerControl OnSPBrandEngageErrorReceived-------------------------message is:"+message);
		// An error also sends a new request at once. The flag is cleared after that call returns.
		requestMBEOffers();
		mbeOffersStatus = false;
		
	}
	
	

	public void OnSPInterstitialResponseReceived(bool adsAvailable) {
		Debug.Log ("--------------------in FyberManagerControl OnSPInterstitialResponseReceived-------------------------adsAvailable is:"+adsAvailable);
		
		if (adsAvailable) {
			Debug.Log("--------------------in FyberManagerControl OnSPInterstitialResponseReceived-------------------------1");
			interstitialAdStatus = true;
		}
		else{
			Debug.Log ("--------------------in FyberManagerControl OnSPInterstitialResponseReceived-------------------------2");
			interstitialAdStatus = false;
		}
		Debug.Log ("--------------------in FyberManagerControl OnSPInterstitialResponseReceived-------------------------3");
	}
	
	public void OnSPInterstitialErrorReceived(string message) {
		Debug.Log ("--------------------in FyberManagerControl OnSPInterstitialErrorReceived-------------------------1");
		
		interstitialAdStatus = false;
	}

	
	public void PrintLog()
	{
		NGUIDebug.Log("FyberManagerControl ok");
	}
	
	
	
}
