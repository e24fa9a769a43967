/*
 * Controls one rewarded-video button whose reward is chosen by showVideoGettype: an energy point,
 * gems, a coin amount, or a potion plus a lucky draw. PanelControl hides the button unless a video
 * offer is ready and the type's cooldown allows it; timeDistance checks that cooldown against a
 * date string stored in PlayerPrefs. OnBtClick subscribes the handlers, sets getGiftState and
 * starts the video. OnMBEResultReceived grants the reward only for a "CLOSE_FINISHED" result while
 * getGiftState is set, records the time and requests the next video. Gems are added later by
 * OnSuccessfulCurrencyRequestReceived, guarded by the static isAddAdGem flag.
 */
using UnityEngine;
using System;

using SponsorPay;

public class ShowVideoControl : MonoBehaviour {
	/// <summary>
	/// Selects both the visibility rule in PanelControl and the reward in OnMBEResultReceived.
	/// </summary>
	public ShowVideoGettype showVideoGettype;
	public enum ShowVideoGettype
	{
		RecoverTry,
		GetGems,
		GetCoins,
		GetFortune
	}
	private GameObject luckyDrawControllerObj;
	private GameObject luckBt;
	
	/// <summary>
	/// Coin amount copied from the RewardViewController in OnGetCoinsBtClick and granted after a
	/// finished GetCoins video.
	/// </summary>
	private int isWinRewardcoins = 0;
	/// <summary>
	/// Set only by OnBtClick, so a finished result for a video this button did not start grants
	/// nothing. It is cleared when a finished result is handled.
	/// </summary>
	private bool getGiftState = false;

	private GameObject showObj;

	private GameObject getCoinIsOkPanelUilabel;

	/// <summary>
	/// Static, so it is shared by every ShowVideoControl, and the Start of any instance resets it.
	/// It is set after a finished GetGems video and consumed by the next successful currency reply.
	/// </summary>
	private static bool isAddAdGem = false;
	private Energy energy;

	void Start () {
		showObj = gameObject;
		getGiftState = false;
		isWinRewardcoins = 0;
		PanelControl ();
		isAddAdGem = false;
	}
	void OnDestroy()
	{
		// Handlers are only subscribed for this cooperator id, so only then are they removed.
		// Removing a handler that is not subscribed has no effect on a C# event.
		if (ServerManager.cooperatorID == "2") 
		{
			FyberManagerControl.Instance.sponsorPayPlugin.OnBrandEngageRequestResponseReceived -= OnSPBrandEngageResponseReceived;
			FyberManagerControl.Instance.sponsorPayPlugin.OnBrandEngageRequestErrorReceived -= OnSPBrandEngageErrorReceived;
			FyberManagerControl.Instance.sponsorPayPlugin.OnBrandEngageResultReceived -= OnMBEResultReceived;
			//调用 FyberManagerControl 的方法
			
			FyberManagerControl.Instance.sponsorPayPlugin.OnSuccessfulCurrencyRequestReceived  -= OnSuccessfulCurrencyRequestReceived;
		
		
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	public void PanelControl (){
		// Without a ready video offer the button is hidden, whatever its type.
		if (FyberManagerControl.Instance.mbeOffersStatus == false) {
			Debug.Log("--------------in PanelControl-- videoRequestState is---------------"+FyberManagerControl.Instance.mbeOffersStatus);
			gameObject.SetActive(false);
			return;
		}
		if (showVideoGettype == ShowVideoGettype.RecoverTry) 
					{
						
						Debug.Log("--------------showVideoGettype == ShowVideoGettype.RecoverTry-----timeDistance 10 EnergylastTime is----------"+timeDistance(12,0, "EnergylastTime"));
						// The energy button shows only when energy is zero or less and more than
						// 12 hours have passed since the last energy reward.
						if(EnergyManager.Instance.GetEnergyOwn() <= 0 && timeDistance(12,0, "EnergylastTime") )
						{
					
						gameObject.SetActive(true);
						}
						else
						{
							gameObject.SetActive(false);
						}
				}
				else if(showVideoGettype == ShowVideoGettype.GetGems)
				{
						Debug.Log("--------------timeDistance 12 is 是否到时间-----------------"+timeDistance(12,0, "ShowVideoGetGemslastTime")+"and playerprefs num is "+PlayerPrefs.GetInt("ShowVideoGetGemsFrequency"));

						// The gems button is only hidden here, never shown. It hides when no uses
						// remain and the 12-hour window is still open; a missing counter reads as
						// 0.
						if(PlayerPrefs.GetInt("ShowVideoGetGemsFrequency") <= 0 && !timeDistance(12,0, "ShowVideoGetGemslastTime") )
						{
							gameObject.SetActive(false);
						}

		
				}
				else if(showVideoGettype == ShowVideoGettype.GetCoins)
				{
						
					Debug.Log("--------------showVideoGettype == ShowVideoGettype.GetCoins-----timeDistance 10 InGameTypeHeroOrAllylastTime is----------"+timeDistance(1,0,"InGameTypeHeroOrAllylastTime"));
					// The coins button shows only in ally or hero level mode, and only when more
					// than 1 hour has passed since the last coin reward.
					if((InitLevelInfo.levelModel == LevelModelType.AllyMode || InitLevelInfo.levelModel == LevelModelType.HeroMode) && timeDistance(1,0,"InGameTypeHeroOrAllylastTime"))
					{
					
							gameObject.SetActive(true);



					}else{
							gameObject.SetActive(false);
					}
						
				}
				else if(showVideoGettype == ShowVideoGettype.GetFortune)
				{
					Debug.Log("--------------showVideoGettype == ShowVideoGettype.GetFortune-----timeDistance 10 FortunelastTime is----------"+timeDistance(1,0,"FortunelastTime"));
					// The fortune button stays hidden until every tutorial is completed, then
					// follows a 1-hour cooldown.
					if(!TutorialManager.IsCompleteAllTutorial())
					{
						gameObject.SetActive(false);
						return;
					}
					if(timeDistance(1,0,"FortunelastTime"))
					{
					
						gameObject.SetActive(true);
					}
					else{
						gameObject.SetActive(false);
					}
					
				}


	}
	public void OnBtClick(){
		if (ServerManager.cooperatorID == "2") 
		{
			// Removed first, so pressing again does not add the handlers twice.
			FyberManagerControl.Instance.sponsorPayPlugin.OnBrandEngageRequestResponseReceived -= OnSPBrandEngageResponseReceived;
			FyberManagerControl.Instance.sponsorPayPlugin.OnBrandEngageRequestErrorReceived -= OnSPBrandEngageErrorReceived;
			FyberManagerControl.Instance.sponsorPayPlugin.OnBrandEngageResultReceived -= OnMBEResultReceived;
			FyberManagerControl.Instance.sponsorPayPlugin.OnSuccessfulCurrencyRequestReceived -= OnSuccessfulCurrencyRequestReceived;
			FyberManagerControl.Instance.sponsorPayPlugin.OnBrandEngageRequestResponseReceived += OnSPBrandEngageResponseReceived;
			FyberManagerControl.Instance.sponsorPayPlugin.OnBrandEngageRequestErrorReceived += OnSPBrandEngageErrorReceived;
			FyberManagerControl.Instance.sponsorPayPlugin.OnBrandEngageResultReceived += OnMBEResultReceived;
			FyberManagerControl.Instance.sponsorPayPlugin.OnSuccessfulCurrencyRequestReceived += OnSuccessfulCurrencyRequestReceived;
			//调用 FyberManagerControl 的方法
			Debug.Log("--------------ShowVideoControl CS, OnBtClick StartMBE, show video-----------------");
			// Marks that this button started the video, so OnMBEResultReceived will grant the
			// reward.
			getGiftState = true;
			FyberManagerControl.Instance.startMBE ();
			if (showVideoGettype == ShowVideoGettype.GetGems)
			{
				// For gems, a loading mask with duration set to 60 is shown as a model view. Its
				// dialog gets a connection-error text and uses RecoverUI as its close callback.
				GameObject m_LoadingAndMaskObj = Instantiate(Resources.Load(Const.popUplayerCellPath + Const.LoadingAndMask)) as GameObject;
				UICamera curcamera = NGUITools.FindInParents<UICamera> (gameObject);
				PopupLayer.Instance.PopupModelView(curcamera,m_LoadingAndMaskObj.transform,true);
				
				LoadingAndMask loadingAndMask = m_LoadingAndMaskObj.GetComponent<LoadingAndMask>();
				loadingAndMask.duration = 60;
				loadingAndMask.simpleDialog.GetComponent<SimpleDialog>().closeDialogViewDelegate = RecoverUI;
				loadingAndMask.simpleDialog.GetComponent<SimpleDialog>().SetContent(TextLocalization.
                                        GetText("UI_Genaric_Title_Error_String"),
                                        TextLocalization.GetText("UI_Genaric_Desc_Cant_Connect_String"));
			}



			// Cleared when each video starts, so a currency reply that arrives before the video
			// finishes grants no gems.
			isAddAdGem = false;
		}

	
	}	
	
	private void RecoverUI(){

	}
	
	//GetFortune
	public void OnGetFortuneBtClick(GameObject bt ,GameObject luckBox, GameObject luckBt_){
		// Stored for the fortune reward, which runs the draw on luckBox with luckBt once the video
		// finishes.
		luckyDrawControllerObj = luckBox;
		luckBt = luckBt_;
		BtControl (bt);
	}
	


	/// <summary>
	/// Toggles the given object's active state; null is ignored.
	/// </summary>
	private void BtControl(GameObject bt){
		if(bt != null)
		{
			if (bt.activeSelf)
			{
				bt.SetActive(false);	
			}
			else{
				bt.SetActive(true);
			}
		}

	}
	public void CancelCloseAll(GameObject bt){
		if (bt != null) {
						bt.SetActive (false);
				}

	}
	//OnGemsBtClick
	public void OnGemsBtClick(GameObject bt ){

		BtControl (bt);
	}
	
	//OnGetCoinsBtClick
	public void OnGetCoinsBtClick(GameObject bt,GameObject uilabelObj){
			// Reads the coin amount when clicked. A later finished GetCoins video grants this
			// stored amount and writes it into uilabelObj's UILabel, whose parent panel is shown.
			isWinRewardcoins = bt.GetComponent<RewardViewController> ().curRewardCoinsNum;
			getCoinIsOkPanelUilabel = uilabelObj;
		}

	
	//get video callback
	public void OnSPBrandEngageResponseReceived(bool offersAvailable) {
		if (offersAvailable) {

		}
	}
	
	public void OnSPBrandEngageErrorReceived(string message) {
		Debug.Log("requestMBEOffers callBack OnSPBrandEngageErrorReceived Error, message is"+message);
	}
	
	public void OnMBEResultReceived(string message) {
		// The flag is cleared first, so a repeated finished result grants nothing more.
		if (message == "CLOSE_FINISHED" && getGiftState) {
			getGiftState = false;
			Debug.Log ("-----------------------CLOSE_FINISHED 成功回调------------------------");
			Debug.Log ("-----------------------成功回调 showVideoGettype is------------------------"+showVideoGettype);
			if (showVideoGettype == ShowVideoGettype.RecoverTry) {
					
					// The energy reward calls SetEnergy with 1 and stamps the time used by the
					// 12-hour check in PanelControl.
					EnergyManager.Instance.SetEnergy (1);
					PlayerPrefs.SetString("EnergylastTime",System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			}else if(showVideoGettype == ShowVideoGettype.GetGems)
				{
				// The first finished gem video, with no counter yet, sets the counter to 2 and
				// stamps the time. The next two within 12 hours lower it to 1 and then 0, after
				// which PanelControl hides the button. Once 12 hours pass, the else branch resets
				// it to 2 and a new window starts.
				if(PlayerPrefs.HasKey("ShowVideoGetGemsFrequency") && !timeDistance(12,0, "ShowVideoGetGemslastTime"))
				{
					
					PlayerPrefs.SetInt("ShowVideoGetGemsFrequency",PlayerPrefs.GetInt("ShowVideoGetGemsFrequency")-1);
				}else{
					
					PlayerPrefs.SetInt("ShowVideoGetGemsFrequency",2);
					PlayerPrefs.SetString("ShowVideoGetGemslastTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
				}
					isAddAdGem = true;
					// The parent object must carry a WorldMapVideoGemsIconControl.
					gameObject.transform.parent.GetComponent<WorldMapVideoGemsIconControl> ().StartFly ();
					
				}
				else if(showVideoGettype == ShowVideoGettype.GetCoins)
				{
					Debug.Log ("-----------------------CLOSE_FINISHED 成功回调- 进入in ShowVideoGettype.GetCoins-----------------------");
					// OnGetCoinsBtClick must have run first, since getCoinIsOkPanelUilabel is read
					// below.
					TempleData.Instance.AddResource(StoreType.Coin, isWinRewardcoins, true);
					Debug.Log ("-----------------------CLOSE_FINISHED 成功回调- isWinRewardcoins is -----------------------"+isWinRewardcoins);
					
					PlayerPrefs.SetString ("InGameTypeHeroOrAllylastTime", System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss"));
					Debug.Log("-----------------------CLOSE_FINISHED 成功回调- getCoinIsOkPanelUilabel State-----------------------"+getCoinIsOkPanelUilabel.name);
					getCoinIsOkPanelUilabel.transform.parent.gameObject.SetActive(true);
					getCoinIsOkPanelUilabel.GetComponent<UILabel> ().text = isWinRewardcoins.ToString ();
					Debug.Log("-------------------showVideoGettype == ShowVideoGettype.GetCoins--------------getCoinIsOkPanelUilabel.name-"+getCoinIsOkPanelUilabel.name+"--------isWinRewardcoins------is:"+isWinRewardcoins);
					
					
				}
				else if(showVideoGettype == ShowVideoGettype.GetFortune)
				{
					PlayerPrefs.SetString("FortunelastTime", System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss"));
					
					PotionTable potionTable = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
					// Adds one potion with id 2001 before the optional lucky draw.
					potionTable.AddPotion(2001,1);
					if(luckyDrawControllerObj != null)
					{
						luckyDrawControllerObj.GetComponent<LuckyDrawBoxCtrl>().OnDrawButtonClick(luckBt);
						
					}
				}
		
		} else if(message == "CLOSE_ABORTED") {
			// A cancelled or failed video hides the button. For gems, the loading mask is removed
			// by closing all model views.
			OutLog.Instance.LogError("startMBE callBack OnMBEResultReceived User has cancelled the engagement before finishing it, message is"+message);
			gameObject.SetActive(false);
			if(showVideoGettype == ShowVideoGettype.GetGems)
			{
				PopupLayer.Instance.CloseAllModelViews();
			}
		}else if(message =="ERROR"){
			OutLog.Instance.LogError("startMBE callBack OnMBEResultReceived Error, message is"+message);
			gameObject.SetActive(false);
			if(showVideoGettype == ShowVideoGettype.GetGems)
			{
				PopupLayer.Instance.CloseAllModelViews();
			}
		}



		// Every type except gems hides after any result; the gems button stays active.
		if(showVideoGettype != ShowVideoGettype.GetGems)
		{
			gameObject.SetActive(false);
		}
		
		// The next video is requested after every result so mbeOffersStatus can become true again.
		FyberManagerControl.Instance.requestMBEOffers ();
		
		
	}

	/// <summary>
	/// Returns true when more than distancetime hours plus distanceMinutes minutes have passed
	/// since the date stored under playerPrefsTimeType. A missing key counts as a date in 1990, so
	/// it returns true. The gap is taken as an absolute value, so a stored time in the future also
	/// counts.
	/// </summary>
	public static bool timeDistance(int distancetime ,int distanceMinutes, string playerPrefsTimeType)
	{
		System.DateTime lastGetTime;
		if(PlayerPrefs.HasKey(playerPrefsTimeType))
		{
			// Convert.ToDateTime parses the string using the current culture. The values written
			// in this class use the yyyy-MM-dd HH:mm:ss format.
			lastGetTime = Convert.ToDateTime(PlayerPrefs.GetString(playerPrefsTimeType));
		}else{
			lastGetTime = Convert.ToDateTime("1990-01-01 00:00:01");
		}
		
		
		System.DateTime current_DateTime = System.DateTime.Now;
		
		Debug.Log(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		TimeSpan start = new TimeSpan(lastGetTime.Ticks);
		TimeSpan end = new TimeSpan(current_DateTime.Ticks);
		TimeSpan distance = start.Subtract(end).Duration();
		Debug.Log("-----------------------timeDistance playerPrefsTimeType----is :"+playerPrefsTimeType+"day:"+distance.Days+"-----and hour:"+distance.Hours+"and minutes--is :"+distance.Minutes+"------------");
		// Seconds are ignored and the comparison is strict. With a 1-hour limit, a gap of 60
		// minutes 59 seconds gives 60 > 60, which is false, while 61 minutes gives true.
		if(distance.Days*24*60+distance.Hours*60+distance.Minutes > distancetime*60+distanceMinutes)
		{
			return true;
		}
		else{
			return	false;
		}
	}
	// Success: Received round trip response
	public void OnSuccessfulCurrencyRequestReceived(SuccessfulCurrencyResponse response)
	{

		string coinsLabel = "Delta of coins: " + response.DeltaOfCoins.ToString() + ". Transaction ID: " + response.LatestTransactionId + ".\n" +
			"Curreny ID: " + response.CurrencyId + ". Currency Name: " + response.CurrencyName + "";
		// Gems are added once per finished gem video: OnMBEResultReceived sets isAddAdGem and this
		// handler clears it.
		if(isAddAdGem)
		{
			TempleData.Instance.AddResource (StoreType.Gem, (int)response.DeltaOfCoins, true);
			isAddAdGem = false;
		}

		OutLog.Instance.printf ("-------------------------------");
		OutLog.Instance.printf ("qing qiu guang gao cheng gong hui diao " + response. DeltaOfCoins);
		
	}

}
