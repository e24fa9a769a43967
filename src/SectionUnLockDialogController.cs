/*
 * Shows the dialog that unlocks the next map section, either with keys already held or by buying
 * the missing keys with gems. Show reads the key counts from SectionLockView, fills the progress
 * bar and label and wires the three buttons. It also decides which unlock button is visible and
 * what the gem price is. Both unlock paths increment LevelConfigTable.hasUnlockedSection, store it
 * in the database and finish in UnlockCommonPart, which refreshes the world map and closes the
 * popups.
 */
using System.Collections.Generic;
using UnityEngine;

public class SectionUnLockDialogController : MonoBehaviour
{
    /// <summary>
    /// Potion id whose costGem is the gem price of one key.
    /// </summary>
    public const int keyPotionId = 9001;

    public UISlider progressSlider;
    public UILabel progressLabel;
    public UIButton cancelButton;
    public UIButton unlockButton;
    public UIButton unlockByGemsButton;
    public UILabel unlockByGemsButtonCostLabel;
    private PotionTable potionTable;
    /// <summary>
    /// Set by Show and charged by the gem button handler, so Show must run before that button is
    /// clicked.
    /// </summary>
    private int costGems;
    private int lackKeys;
    /// <summary>
    /// Set to true only by the key-based unlock path; the gem path leaves it unchanged.
    /// </summary>
    public static bool sectionUnlockState = false;

    public void Show(PotionTable potionTable)
    {
        // Fraction of keys held; for example, 3 of 5 gives 0.6. The float casts keep this from
        // being integer division.
        progressSlider.value = (float)SectionLockView.totalKey / (float)SectionLockView.needKey;
        EventDelegate.Add(cancelButton.onClick, CancelButtonOnClickHandle);
        EventDelegate.Add(unlockButton.onClick, UnlockButtonOnClickHandle);
        EventDelegate.Add(unlockByGemsButton.onClick, UnlockByGemsButtonOnClickHandle);

        if (SectionLockView.totalKey >= SectionLockView.needKey) //背包里的钥匙足够
        {
            unlockButton.gameObject.SetActive(true);
            unlockByGemsButton.gameObject.SetActive(false);
            progressLabel.text = TextLocalization.GetText("UI_Enough_Material_String", SectionLockView.totalKey, SectionLockView.needKey);
        }
        else //不够,那么可以使用宝石兑换
        {
            unlockButton.gameObject.SetActive(false);
            unlockByGemsButton.gameObject.SetActive(true);

            // Once any section has been unlocked, only the missing keys are charged: with costGem
            // 10, needKey 5 and totalKey 3, lackKeys is 2 and the price is 20. Before any unlock,
            // all needKey keys are charged regardless of the keys held, which gives 50 in the same
            // example.
            if(LevelConfigTable.hasUnlockedSection > 0)
            {
            	lackKeys = SectionLockView.needKey - SectionLockView.totalKey;
				costGems = potionTable.GetPotionByID(keyPotionId).costGem * lackKeys;
			}else
			{
				lackKeys = SectionLockView.needKey ;
				costGems = potionTable.GetPotionByID(keyPotionId).costGem * SectionLockView.needKey;
			
			}
            

            unlockByGemsButtonCostLabel.text = costGems.ToString();
            progressLabel.text = TextLocalization.GetText("UI_Lack_Material_String", SectionLockView.totalKey, SectionLockView.needKey);
        }
    }

    private void CancelButtonOnClickHandle()
    {
        PopupLayer.Instance.CloseAllModelViews();
    }

    private void UnlockButtonOnClickHandle()
    {
        PotionTable potionTable = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
        // The new section count is written between OpenDB and CloseDB. The in-memory increment
        // comes first so the stored value matches it.
        DataBaseManager.instance.OpenDB();
        LevelConfigTable.hasUnlockedSection++;
        DataBaseManager.instance.UpdateTaskTable(1, LevelConfigTable.hasUnlockedSection.ToString());
        DataBaseManager.instance.CloseDB();
        sectionUnlockState = true;
        UnlockCommonPart();
    }

    private void UnlockByGemsButtonOnClickHandle()
    {
        //宝石付费解锁
        if (TempleData.Instance.CostResource(StoreType.Gem, costGems))
        {
            // Runs only after CostResource has deducted costGems; otherwise the not-enough-gems
            // dialog opens and nothing changes.
            DataBaseManager.instance.OpenDB();
            LevelConfigTable.hasUnlockedSection++;
            DataBaseManager.instance.UpdateTaskTable(1, LevelConfigTable.hasUnlockedSection.ToString());
            DataBaseManager.instance.CloseDB();

            //kongtong sdk buy key
            try
            {
                // Analytics event for the key purchase; exceptions are caught and logged, so the
                // unlock still completes.
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("st1", "ECO");
                data.Add("st2", "HC_SINK");
                
                
                data.Add("st3", TempleData.Instance.GetCostGems() <= 0 ? "NONPAYER" : "PAYER");
				
				LevelConfigTable conTable = (LevelConfigTable) Configurations.Instance.GetTabelByTabelType(ConfigType.LevelConfig);
			
				data.Add("l", conTable.maxUnlockMapLevel.ToString());
				
				data.Add("v", costGems.ToString());
				
				
				string eventName = "BuyKey";
				string jsonEcoData = "{\"eco_type\":\"BuyKey\"}";
				data.Add("data", jsonEcoData);
				
				KontagentBinding.customEvent(eventName, data);
				
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
            }
            
			// Reports the purchase as lackKeys keys at their average gem price. Multiplying by 1.0
			// makes the division floating point, so 20 gems over 2 keys gives 10.0.
			DataAnalysisManager.Instance.OnItemPurchase("Key", lackKeys, costGems * 1.0 / lackKeys);

            UnlockCommonPart();
        }
        else
        {
            PopupNotEnoughDialog.ShowDialog(ResourceType.Gem, null);
        }
    }

    private void UnlockCommonPart()
    {
        // Both unlock paths set the first-map tutorial preference to 2.
        PlayerPrefs.SetInt("Tutorial_Play_1stMap_Win", 2);
        // Expects a WorldMapController in the loaded scene, which rebuilds sections and level
        // buttons from the updated unlock count.
        WorldMapController worldMapController = (WorldMapController)FindObjectOfType(typeof(WorldMapController));
        worldMapController.InitSection();
        worldMapController.InitLevelButtons();

        PopupLayer.Instance.CloseAllModelViews();
    }
}
