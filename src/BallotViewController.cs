/*
 * Runs a paid draw screen where the player picks a one-draw or five-draw option, confirms by
 * shaking the device, pays gems and then sees the drawn templates in a reward popup. ClickButton
 * moves status into WaitShake1 or WaitShake5 and records a baseline acceleration. Update watches
 * for a shake and starts DelayToShakeTong, which calls GetReward. GetReward charges gems, fills
 * gatchaList from gatchaTable, sends an analytics event and starts StopTongAnimationShowQian,
 * which calls ShowReward after qiantongAnimationTime to build the popup from gatchaList. Start
 * must run before any draw, because it loads gatchaTable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/*
 * 卡牌付费功能界面
 * 
 * 
 * 
 */

public enum BallotViewStatus
{
	Normal,
	/// <summary>
	/// Waiting for a shake after the one-draw option was chosen and at least 20 gems were found.
	/// </summary>
	WaitShake1,
	/// <summary>
	/// Waiting for a shake after the five-draw option was chosen and at least 80 gems were found.
	/// </summary>
	WaitShake5,
	/// <summary>
	/// Set by GetReward on a successful charge, but GetReward resets status to Normal before it
	/// returns.
	/// </summary>
	ShowReward,
	
	
	
}



public class BallotViewController : MonoBehaviour {
	
	public Animation animation;
	
	public Transform qiantong;
	
	/// <summary>
	/// Seconds that StopTongAnimationShowQian waits after a paid draw before ShowReward builds the
	/// popup.
	/// </summary>
	public float qiantongAnimationTime = 1.0f;
	
	public float qianDalyTime = 1.0f;
	
	
	/// <summary>
	/// Loaded in Start; each RandomGetGatcha call on it supplies one entry of gatchaList.
	/// </summary>
	GatchaTable gatchaTable;
	
	
	public GameObject shakeSprite;
	
	/// <summary>
	/// Enabled by GetReward when a draw is paid and disabled again by ShowReward.
	/// </summary>
	public BoxCollider collider;
	
	public GameObject testShakeButton;
	
	public BallotViewStatus status;
	
	public GameObject contentView;
	
	public GameObject contentView5;
	
	/// <summary>
	/// Holds the templates of the latest paid draw: one entry for a one-draw and five for a
	/// five-draw. ShowReward picks the prefab by this count.
	/// </summary>
	List<GatchaTemplate> gatchaList = new List<GatchaTemplate>();
	
	public BallotReward reward;
	
	
	
	
	
	
	/// <summary>
	/// Guards Update so one shake starts at most one DelayToShakeTong per selection. ClickButton
	/// clears it and the reset at the end of GetReward sets it again.
	/// </summary>
	bool hadShake;
	
	/// <summary>
	/// Acceleration magnitude taken when an option is chosen; Update compares each frame's reading
	/// against it.
	/// </summary>
	float begainMagnitude;
	
	public GameObject checkedOutlineMark;
	
	public Transform shake1;
	
	public Transform shake5;
	
	
	
	/// <summary>
	/// 1 or 5 after a successful option click and 0 otherwise; GetReward branches on it.
	/// </summary>
	int selectNum;
	
	
	/// <summary>
	/// Set to "shake" or "tap" just before GetReward runs; only the one-draw analytics payload
	/// includes it.
	/// </summary>
	string tapOrShake = string.Empty;
	
	
	// Use this for initialization
	void Start () 
	{
		
		// Draws are only accepted from Normal or the two wait states, so the screen starts in
		// Normal.
		status = BallotViewStatus.Normal;
		
		gatchaTable = (GatchaTable)Configurations.Instance.GetTabelByTabelType(ConfigType.GatchaTable);
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// Shake detection runs only while an option is selected and waiting.
		if(status == BallotViewStatus.WaitShake1 || status == BallotViewStatus.WaitShake5)
		{
			
			// A shake is a change of more than 0.8 in acceleration magnitude from the baseline.
			// For example, a baseline of 1.0 and a reading of 1.9 differ by 0.9 and trigger a
			// draw, while a reading of 1.5 does not.
			if(Mathf.Abs(Input.acceleration.magnitude - begainMagnitude) > 0.8f && !hadShake)
			{
				
				// Set before the coroutine starts so later frames of the same shake do not start a
				// second draw.
				hadShake = true;
				
				StartCoroutine(DelayToShakeTong());
				
			}
			
		}
		
		
		
		
	}
	
	
	
	/// <summary>
	/// Dispatches on the clicked object's name. The Shake buttons only check that enough gems
	/// exist; the charge happens later, in GetReward.
	/// </summary>
	public void ClickButton(GameObject button)
	{
		
		if(button.name == "Shake1")
		{
			
			// Selecting again is allowed while already waiting, so the player can switch between
			// the one-draw and five-draw options.
			if(status == BallotViewStatus.Normal || status == BallotViewStatus.WaitShake1 || status == BallotViewStatus.WaitShake5)
			{
			
				// Only a check against 20 gems; nothing is deducted here.
				if(TempleData.Instance.IsEnoughResource(StoreType.Gem, 20))
				{
				
					status = BallotViewStatus.WaitShake1;
				
					selectNum = 1;
				
					hadShake = false;
				
					checkedOutlineMark.gameObject.SetActive(true);
				
					checkedOutlineMark.transform.position = shake1.position;
				
					shakeSprite.SetActive(true);
				
					testShakeButton.SetActive(true);
				
					// Baseline for Update's shake test, taken at selection time.
					begainMagnitude = Input.acceleration.magnitude;
			
				}
				else
				{
					
					// With too few gems the current selection is left as it was, and the gem store
					// dialog opens on the UI camera found in this object's parents.
					UICamera camera = NGUITools.FindInParents<UICamera>(gameObject);
					StoreManager.Instance.ShowDialog(camera, null, StoreDialogMgr.StoreTabEnum.Gem);
					
				}
		
			}
			
			
		}
		else if(button.name == "Shake5")
		{
			
			if(status == BallotViewStatus.Normal || status == BallotViewStatus.WaitShake1 || status == BallotViewStatus.WaitShake5)
			{
			
				if(TempleData.Instance.IsEnoughResource(StoreType.Gem, 80))
				{
				
					status = BallotViewStatus.WaitShake5;
					
					selectNum = 5;
					
					hadShake = false;
					
					checkedOutlineMark.gameObject.SetActive(true);
					
					checkedOutlineMark.transform.position = shake5.position;
					
					shakeSprite.SetActive(true);
					
					testShakeButton.SetActive(true);
					
					begainMagnitude = Input.acceleration.magnitude;
				
				}
				else
				{
					
					// If the five-draw is unaffordable while the one-draw is waiting, the one-draw
					// selection is also cancelled before the store dialog opens. A waiting
					// five-draw selection is left as it was.
					if(status == BallotViewStatus.WaitShake1)
					{
						
						status = BallotViewStatus.Normal;
						
						selectNum = 0;
					
						checkedOutlineMark.SetActive(false);
						
						hadShake = true;
						
						shakeSprite.SetActive(false);
						
						testShakeButton.SetActive(false);
						
					}
					
					UICamera camera = NGUITools.FindInParents<UICamera>(gameObject);
					StoreManager.Instance.ShowDialog(camera, null, StoreDialogMgr.StoreTabEnum.Gem);
					
				}

			}
			
			
		}
		else if(button.name == "OK")
		{
			
			// Returns to Normal and hides both result panels.
			status = BallotViewStatus.Normal;
			
			contentView.SetActive(false);
			
			contentView5.SetActive(false);
			
			
		}
		else if(button.name == "PossibleReards")
		{
			
			
			if(status == BallotViewStatus.Normal)
			{
				
				
				
				
				
				
			}
			
			
		}
		else if(button.name == "Close")
		{
			
			
			PopupLayer.Instance.ClosePopupModelView();
			
			
		}
		
		
	}
	
	/// <summary>
	/// Calls GetReward at once on its first step and then yields one frame. The "shake" value it
	/// sets is what the one-draw analytics payload reports.
	/// </summary>
	IEnumerator DelayToShakeTong()
	{
		
		tapOrShake = "shake";
		
		GetReward();
		
		yield return 0;
		
		
	}
	
	void Tap()
	{
		
		tapOrShake = "tap";
		
		GetReward();
		
	}
	
	/// <summary>
	/// Charges the gems for selectNum, draws that many templates and schedules the reward popup; if
	/// the charge fails, the not-enough-gems dialog opens instead. In every case, including
	/// selectNum 0, the block at the end clears the selection and returns status to Normal.
	/// </summary>
	void GetReward()
	{
		
		if(selectNum == 1)
		{
			int gems = 20;
			// CostResource both checks and deducts; drawing happens only when it returns true.
			if(TempleData.Instance.CostResource(StoreType.Gem, gems))
			{
				status = BallotViewStatus.ShowReward;
				
				// Cleared first so the list holds only this draw's results when ShowReward reads
				// it.
				gatchaList.Clear();
				
				GatchaTemplate gatcha = gatchaTable.RandomGetGatcha();
				gatchaList.Add(gatcha);
				
				
				begainMagnitude = Input.acceleration.magnitude;
				
				// The popup appears after qiantongAnimationTime seconds, not within this call.
				StartCoroutine(StopTongAnimationShowQian());
				
				collider.enabled = true;
				
				animation.Play("idle");
				
				//kongtong sdk  gatcha
				
				try
                {
                    // This analytics event is sent after the gems are already deducted. Any
                    // exception is caught and logged, so a failure here neither undoes nor blocks
                    // the draw.
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data.Add("st1", "ECO");
                    data.Add("st2", "HC_SINK");
                    
                    
                    // Reports the player as a payer when GetCostGems is above zero.
                    data.Add("st3", TempleData.Instance.GetCostGems() <= 0 ? "NONPAYER" : "PAYER");
					
					LevelConfigTable conTable = (LevelConfigTable) Configurations.Instance.GetTabelByTabelType(ConfigType.LevelConfig);
				
					data.Add("l", conTable.maxUnlockMapLevel.ToString());
					
					data.Add("v", gems.ToString());
                    string jsonEcoData = "{\"eco_type\":\"GotCha_1\",\"start_type\":\"" + tapOrShake + "\"}";
                    data.Add("data", jsonEcoData);
                    string m_testEvent = string.Format("GotCha_1");
                    KontagentBinding.customEvent(m_testEvent, data);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.ToString());
                }
			
				
				
				
				
				
			}
			else
			{
				
				PopupNotEnoughDialog.ShowDialog(ResourceType.Gem, null);
				
			}
			
			
		}else if(selectNum == 5)
		{
			int gems = 80;
			if(TempleData.Instance.CostResource(StoreType.Gem, gems))
			{
				status = BallotViewStatus.ShowReward;
				
				gatchaList.Clear();
				
				// Five separate RandomGetGatcha calls fill the list that the five-item prefab
				// receives.
				for(int i=0; i<5; i++)
				{
				
					GatchaTemplate gatcha = gatchaTable.RandomGetGatcha();
					gatchaList.Add(gatcha);
				
				}
				
								
				begainMagnitude = Input.acceleration.magnitude;
				
				StartCoroutine(StopTongAnimationShowQian());
				
				collider.enabled = true;
				
				animation.Play("idle");
				
				//kongtong sdk  gatcha
				
				try
                {
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data.Add("st1", "ECO");
                    data.Add("st2", "HC_SINK");
                    
                    
                    data.Add("st3", TempleData.Instance.GetCostGems() <= 0 ? "NONPAYER" : "PAYER");
					
					LevelConfigTable conTable = (LevelConfigTable) Configurations.Instance.GetTabelByTabelType(ConfigType.LevelConfig);
				
					data.Add("l", conTable.maxUnlockMapLevel.ToString());
					
					data.Add("v", gems.ToString());
                    // Unlike the one-draw payload, this one carries no tap-or-shake field.
                    string jsonEcoData = "{\"eco_type\":\"GotCha_5\"}";
                    data.Add("data", jsonEcoData);
                    string m_testEvent = string.Format("GotCha_5");
                    KontagentBinding.customEvent(m_testEvent, data);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.ToString());
                }
				
			}
			else
			{
				
				PopupNotEnoughDialog.ShowDialog(ResourceType.Gem, null);
				
			}
			
		}
		
		
		// This reset runs after either branch and also after a failed charge. Status is therefore
		// back to Normal when GetReward returns, and the hidden shake controls need a new option
		// click.
		status = BallotViewStatus.Normal;
		
		selectNum = 0;
	
		checkedOutlineMark.SetActive(false);
		
		hadShake = true;
		
		shakeSprite.SetActive(false);
		
		testShakeButton.SetActive(false);
		
		
		
	}
	
	
	
	/// <summary>
	/// Waits qiantongAnimationTime, shows the reward, then waits a further 0.2 seconds with nothing
	/// after it.
	/// </summary>
	IEnumerator StopTongAnimationShowQian()
	{
		
		
		
		yield return new WaitForSeconds(qiantongAnimationTime);
		
		ShowReward();
		
		yield return new WaitForSeconds(0.2f);
		
		
		
	}
	
	void StopQianTongAnimation()
	{
		
		OutLog.Instance.Log("StopQianTongAnimation" + Time.time);
		
	}
	
	/// <summary>
	/// Builds the result popup. It picks the one-item or five-item prefab by gatchaList's count,
	/// loads it from Const.MonetizationPath, passes the list to its LuckDrawContentView and shows
	/// it as a modal view.
	/// </summary>
	void ShowReward()
	{
		
		status = BallotViewStatus.Normal;
		
		
		LuckDrawContentView content = null;
		
		string prefabName = null;
		
		// Only counts of 1 and 5 select a prefab; GetReward produces only these two sizes.
		if(gatchaList.Count == 1)
		{
			
			prefabName = Const.Reward1Name;
		
			
		}else if(gatchaList.Count == 5)
		{
			
			prefabName = Const.Reward5Name;
		
			
		}
		
		OutLog.Instance.Log("prefabName" + prefabName);
		
		GameObject reward = (GameObject)Instantiate(Resources.Load(Const.MonetizationPath + prefabName));
				
	
		content = reward.GetComponent<LuckDrawContentView>();
		
		content.InitLuckDetial(gatchaList);
		
		OutLog.Instance.Log("ShowReward" + Time.time);
		
		
		PopupLayer.Instance.PopupModelView(NGUITools.FindInParents<UICamera>(gameObject), reward.transform, true);
				
				
		
		// Turns off the collider that GetReward enabled for the draw.
		collider.enabled = false;
		
		
	}
	
	
	/// <summary>
	/// Opens the store as a modal view on the gem tab, then sends an analytics event named after
	/// this component's type name.
	/// </summary>
	void ShowGemsNotEnoughView()
	{
		
		GameObject storeObject = (GameObject)Instantiate(Resources.Load(Const.StorePath + Const.StoreViewName));
		
		PopupLayer.Instance.PopupModelView(NGUITools.FindInParents<UICamera>(gameObject), storeObject.transform, true);
		
		StoreView storeView = storeObject.GetComponent<StoreView>();
		
		storeView.ChangeToStore(StoreType.Gem);
		
		
		try
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("st1", "IAP");
            data.Add("st2", "IAP_ADD_CURRENCY_CLICKED");
            string eventName = GetType().Name;
            KontagentBinding.customEvent(eventName, data);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
		
		
	}
	
	
}
