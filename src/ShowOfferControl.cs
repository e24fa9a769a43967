/*
 * Connects an offer wall button to the shared plugin and turns earned currency into gems. Start
 * subscribes three handlers to the plugin held by FyberManagerControl.Instance and OnDestroy
 * removes them, so that plugin must already be set when this object starts. Opening the wall also
 * asks for new coins, and a wall result of "1" asks again. Each successful reply adds its delta as
 * gems and shows the amount in the prompt window.
 */
using UnityEngine;

using SponsorPay;

public class ShowOfferControl : MonoBehaviour {
	public GameObject promptGetGemswindow;
	public UILabel promptGetGemslabel;
	// Use this for initialization
	void Start () {
		//调用 FyberManagerControl 的方法
		FyberManagerControl.Instance.sponsorPayPlugin.OnOfferWallResultReceived += OnOFWResultReceiveds;
		FyberManagerControl.Instance.sponsorPayPlugin.OnDeltaOfCoinsRequestFailed += OnSPDeltaOfCoinsRequestFaileds;
		FyberManagerControl.Instance.sponsorPayPlugin.OnSuccessfulCurrencyRequestReceived  += OnSuccessfulCurrencyRequestReceiveds;

	}
	
	void OnDestroy()
	{
		FyberManagerControl.Instance.sponsorPayPlugin.OnOfferWallResultReceived -= OnOFWResultReceiveds;
		FyberManagerControl.Instance.sponsorPayPlugin.OnDeltaOfCoinsRequestFailed -= OnSPDeltaOfCoinsRequestFaileds;
		FyberManagerControl.Instance.sponsorPayPlugin.OnSuccessfulCurrencyRequestReceived  -= OnSuccessfulCurrencyRequestReceiveds;
	}
	
	
	public void StartOfferWall(){
		FyberManagerControl.Instance.launchOfferWall ();
		FyberManagerControl.Instance.requestNewCoins ();
	}
	// Update is called once per frame
	void Update () {

	}
	
	public void CloseWindow(GameObject Gemwindow){

		Gemwindow.SetActive (false);
	}


	public void OnOFWResultReceiveds(string message)
	{
		if(message == "1")
		{
						FyberManagerControl.Instance.requestNewCoins();
		}
	}
	
	// Success: Received round trip response
	public void OnSuccessfulCurrencyRequestReceiveds(SuccessfulCurrencyResponse response)
	{
		string coinsLabel = "Delta of coins: " + response.DeltaOfCoins.ToString() + ". Transaction ID: " + response.LatestTransactionId + ".\n" +
			"Curreny ID: " + response.CurrencyId + ". Currency Name: " + response.CurrencyName + "";
		// The coin delta is cast to int and added to the gem store. Every successful currency
		// reply reaching this handler grants gems.
		TempleData.Instance.AddResource (StoreType.Gem, (int)response.DeltaOfCoins, true);

		promptGetGemswindow.SetActive(true);
		promptGetGemslabel.text = response.DeltaOfCoins.ToString ();
		
		
		
	}
	
	
	// Error
	public void OnSPDeltaOfCoinsRequestFaileds(RequestError error)
	{

	}
	
}
