using System;
using System.Collections.Generic;
using UnityEngine;

public class LuckyDrawController : MonoBehaviour
{
    [SerializeField]
    private LuckyDraw2DCtrl cs2DCtrl;
    [SerializeField]
    private LuckyDraw3DCtrl cs3DCtrl;
    [SerializeField]
    private LuckyDrawRewardCtrl csRewardCtrl;
    [SerializeField]
    private LuckyDrawPopupNotEnoughCtrl csPopupNotEnoughCtrl;
    [SerializeField]
    private AudioSource audioSource_Shake;
    [SerializeField]
    private AudioSource audioSource_ShowItem;
    private LuckyDrawTable mLDTable;
    private int mCostID;
    private int mDrawID;
    public LuckyDrawColor drawColor;
    private List<LuckyDrawInfo> drawRewards = new List<LuckyDrawInfo>();
    private int mDrawCount;
    private bool IsGetReward;
    private static LuckyDrawController instance;
    private static Dictionary<string, int> afr;
    private List<int> mNeedChangeRewardsIndex = new List<int>();

    private void Start()
    {
        this.mLDTable = Configurations.Instance.GetTabelByTabelType(ConfigType.LuckyDrawTable) as LuckyDrawTable;
    }

    /// <summary>
    /// In the editor only, pressing Q adds eleven of each key type through the potion table.
    /// </summary>
    private void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.Q))
        {
            PotionTable tabelByTabelType = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
            tabelByTabelType.AddPotion(0x7d1, 11, true);
            tabelByTabelType.AddPotion(0x7d2, 11, true);
        }
#endif
    }

    public void OnDrawRequest(int costID, int drawID)
    {
        // Any cost id other than the silver key id counts as gold.
        this.drawColor = costID != 0x7d1 ? LuckyDrawColor.Gold : LuckyDrawColor.Silver;
        this.mCostID = costID;
        this.mDrawID = drawID;
        LuckyDrawCostTable tabelByTabelType = Configurations.Instance.GetTabelByTabelType(ConfigType.LuckyDrawCostTable) as LuckyDrawCostTable;
        LuckyDrawCost costInfo = tabelByTabelType.GetLuckyDrawCostInfo(drawID);
        if (costInfo.costType == "Potion")
        {
            PotionTable table2 = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
            Potion pt = table2.GetPotionByID(costInfo.costID);
            int potionOwn = table2.GetPotionOwn(costInfo.costID);
            // Short of keys: offer to buy the missing ones instead of drawing.
            if (costInfo.costNum > potionOwn)
            {
                DrawKeyTable table3 = Configurations.Instance.GetTabelByTabelType(ConfigType.DrawKeyTable) as DrawKeyTable;
                DrawKey drawKeyByID = table3.GetDrawKeyByID(costID);
                this.csPopupNotEnoughCtrl.ShowDialog(true);
                this.csPopupNotEnoughCtrl.SetData(potionOwn, costInfo.costNum, drawKeyByID);
            }
            else
            {
                // Previous results are cleared so a draw-again does not carry over old rewards.
                this.drawRewards.Clear();
                LuckyDrawCostTable table4 = Configurations.Instance.GetTabelByTabelType(ConfigType.LuckyDrawCostTable) as LuckyDrawCostTable;
                LuckyDrawCost cost3 = table4.GetCostInfo(costID, drawID);
                int rewardNum = cost3.rewardNum;
                bool tutorial_Luck = false;
                if (rewardNum == 1)
                {
                    // The first single draw while a tutorial manager exists always yields fixed
                    // entry 11 and turns on the tutorial ally choice in SaveRewards.
                    if ((TutorialManager.Instance != null) && (this.mDrawCount == 0))
                    {
                        this.drawRewards.Add(this.mLDTable.GetClone(11));
                        tutorial_Luck = true;
                        this.mDrawCount++;
                    }
                    else
                    {
                        this.drawRewards.Add(this.mLDTable.GetClone(this.mLDTable.GetRandomID(costID)));
                    }
                }
                else if (rewardNum == 10)
                {
                    // A ten-draw takes its ids from the table's ten-roll method, which handles any
                    // guaranteed reward.
                    foreach (int num4 in this.mLDTable.GetRandomID10(costID))
                    {
                        this.drawRewards.Add(this.mLDTable.GetClone(num4));
                    }
                }
                // Row counts other than 1 or 10 give no rewards, but keys are still spent below.
                for (int i = 0; i < this.drawRewards.Count; i++)
                {
                    Debug.LogWarning("Draw Reward " + (i + 1).ToString("D2") + " : " + this.drawRewards[i].itemID);
                }
                // Cleared before SaveRewards, which records the indices of duplicate allies here.
                this.mNeedChangeRewardsIndex.Clear();
                // Key spending and all reward saves run between one open and close of the
                // database.
                DataBaseManager.instance.OpenDB();
                // Writes the reduced key count directly, e.g. 12 owned minus 10 spent saves 2.
                table2.SavePotion(costInfo.costID, potionOwn - costInfo.costNum, false);
                this.SaveRewards(this.drawRewards, tutorial_Luck);
                DataBaseManager.instance.CloseDB();
                this.cs2DCtrl.UpdateKeyOwn(costID);
                // The shake coroutine calls OnShakeComplete when done, and that reveals the
                // rewards saved above.
                this.cs3DCtrl.StartShake(this.drawColor);
                DrawKeyTable table5 = Configurations.Instance.GetTabelByTabelType(ConfigType.DrawKeyTable) as DrawKeyTable;
                DrawKey key2 = table5.GetDrawKeyByID(costID);
                this.csRewardCtrl.StartShake(cost3.costNum, key2.keySpriteName);
            }
        }
    }

    private void OnKeyNotEnoughRecv(bool isOK)
    {
        if (isOK)
        {
            OutLog.Instance.LogError("We will enter store");
            StoreManager.Instance.ShowDialog(null, null, StoreDialogMgr.StoreTabEnum.Potion);
        }
    }

    public bool GetRewardMessage()
    {
        return this.IsGetReward;
    }

    /// <summary>
    /// Shows the rewards and index list filled by the last draw, then sets the flag
    /// GetRewardMessage reads.
    /// </summary>
    public void OnShakeComplete()
    {
        this.csRewardCtrl.ShowRewards(this.drawRewards, this.mNeedChangeRewardsIndex);
        this.IsGetReward = true;
    }

    /// <summary>
    /// Applies each reward to player data and rewrites ally entries in place to show the monster
    /// actually given.
    /// </summary>
    private void SaveRewards(List<LuckyDrawInfo> drawRewards, bool tutorial_Luck)
    {
        for (int i = 0; i < drawRewards.Count; i++)
        {
            PotionTable table;
            BombTable table2;
            AllyTowerTable table3;
            AllyTower monsterByIdAllyTower;
            DBCollectedAllyData data;
            LevelUpAllyTable table4;
            PotionTable table5;
            MonsterTable table6;
            Monster monsterByid;
            string itemType = drawRewards[i].itemType;
            if (itemType != null)
            {
                // The type-to-case map is built once, on first use, and shared by all instances.
                if (afr == null)
                {
                    Dictionary<string, int> dictionary;
                    dictionary = new Dictionary<string, int>(5);
                    dictionary.Add("Potion", 0);
                    dictionary.Add("Bomb", 1);
                    dictionary.Add("Coin", 2);
                    dictionary.Add("Gem", 3);
                    dictionary.Add("Ally", 4);
                    afr = dictionary;
                }
                int num;
                // An unknown item type is skipped without saving anything.
                if (afr.TryGetValue(itemType, out num))
                {
                    switch (num)
                    {
                        case 0:
                            table = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
                            table.AddPotion(drawRewards[i].itemID, drawRewards[i].itemQty, false);
                            break;

                        case 1:
                            table2 = Configurations.Instance.GetTabelByTabelType(ConfigType.BombTable) as BombTable;
                            table2.AddBomb(drawRewards[i].itemID, drawRewards[i].itemQty, false);
                            break;

                        case 2:
                            TempleData.Instance.AddResource(StoreType.Coin, drawRewards[i].itemQty, false);
                            break;

                        case 3:
                            TempleData.Instance.RewardGem(drawRewards[i].itemQty, "LuckyDraw");
                            break;

                        case 4:
                            table3 = Configurations.Instance.GetTabelByTabelType(ConfigType.AllyTowerTable) as AllyTowerTable;
                            // The ally is picked at random from the drawn rarity tier; the
                            // tutorial draw replaces it with a fixed one.
                            monsterByIdAllyTower = table3.GetRandomAllyTower(table3.GetTowersByRarity(drawRewards[i].rarity), false);
                            if (tutorial_Luck)
                            {
                                monsterByIdAllyTower = table3.GetOldMonkey(0x5c30);
                            }
                            // A new ally is saved at level 1 with its rarity as the star count,
                            // and its level table entry is raised to match.
                            if (!CollectedAllyManager.IsAllyCollectedByAllyId(monsterByIdAllyTower.towerID))
                            {
                                data = new DBCollectedAllyData();
                                data.allyID = monsterByIdAllyTower.towerID;
                                data.collectedNum = 1;
                                data.level = 1;
                                data.star = monsterByIdAllyTower.Rarity;
                                data.monsterID = monsterByIdAllyTower.monsterID;
                                CollectedAllyManager.SaveCollectedAlly(data);
                                table4 = Configurations.Instance.GetTabelByTabelType(ConfigType.LevelUpAllyTable) as LevelUpAllyTable;
                                table4.allTableDic[monsterByIdAllyTower.towerID].Upgrade(1, monsterByIdAllyTower.Rarity);
                            }
                            else
                            {
                                table5 = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
                                // A duplicate ally becomes one of item 0xbba, and its index is
                                // kept so the reveal can show the swap.
                                table5.AddPotion(0xbba, 1, false);
                                this.mNeedChangeRewardsIndex.Add(i);
                            }
                            table6 = Configurations.Instance.GetTabelByTabelType(ConfigType.MonsterTable) as MonsterTable;
                            monsterByid = table6.GetMonsterByid(monsterByIdAllyTower.monsterID);
                            // Entries are cloned from the table, so rewriting name and sprite
                            // changes only this draw's results.
                            drawRewards[i].itemID = monsterByid.monsterID;
                            drawRewards[i].name = monsterByid.name;
                            drawRewards[i].atlasName = monsterByid.atlasName;
                            drawRewards[i].spriteName = monsterByid.spriteName;
                            drawRewards[i].description = monsterByid.name;
                            TempleData.Instance.IdentifyNewMonster(monsterByIdAllyTower.monsterID, false);
                            break;
                    }
                }
            }
        }
    }

    public void RefreshKeyNum()
    {
        this.cs2DCtrl.UpdateKeyOwn(0x7d1);
        this.cs2DCtrl.UpdateKeyOwn(0x7d2);
    }

    public void OnFeedBackClose()
    {
        this.cs2DCtrl.ShowBoxes(true);
        this.cs3DCtrl.ShowQianTong(this.drawColor, false);
    }

    public void OnCloseReward()
    {
        this.csRewardCtrl.ClearRewards();
        this.cs3DCtrl.Clear3D();
    }

    /// <summary>
    /// Clears the previous reveal before drawing again with the same key and draw option.
    /// </summary>
    public void OnDrawAgainRequest()
    {
        this.csRewardCtrl.ClearRewards();
        this.cs3DCtrl.Clear3D();
        this.OnDrawRequest(this.mCostID, this.mDrawID);
    }

    public void OnPopupNotEnoughClose(bool isOK)
    {
        this.csPopupNotEnoughCtrl.ShowDialog(false);
        if (isOK)
        {
            LuckyDrawCostTable tabelByTabelType = Configurations.Instance.GetTabelByTabelType(ConfigType.LuckyDrawCostTable) as LuckyDrawCostTable;
            LuckyDrawCost costInfo = tabelByTabelType.GetLuckyDrawCostInfo(this.mDrawID);
            if (costInfo.costType == "Potion")
            {
                PotionTable table2 = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
                Potion pt = table2.GetPotionByID(costInfo.costID);
                int potionOwn = table2.GetPotionOwn(costInfo.costID);
                DrawKeyTable table3 = Configurations.Instance.GetTabelByTabelType(ConfigType.DrawKeyTable) as DrawKeyTable;
                DrawKey drawKeyByID = table3.GetDrawKeyByID(this.mCostID);
                // Buys only the missing keys; e.g. cost 10, own 3, price 50 each gives 7*50 = 350.
                int val = drawKeyByID.costNum * (costInfo.costNum - potionOwn);
                // Any cost type other than "Coin" is paid in gold.
                StoreType rType = (drawKeyByID.costType == "Coin") ? StoreType.Coin : StoreType.Gold;
                if (TempleData.Instance.IsEnoughResource(rType, val))
                {
                    TempleData.Instance.CostResource(rType, val);
                    table2.AddPotion(costInfo.costID, costInfo.costNum - potionOwn, true);
                    // Reports the unit price as total cost over the number of keys bought.
                    DataAnalysisManager.Instance.OnItemPurchase("GoldenStick", costInfo.costNum - potionOwn, (val * 1.0) / ((double) (costInfo.costNum - potionOwn)));
                    // Keys were just added, so the retry passes the key check and draws at once.
                    this.OnDrawAgainRequest();
                }
                else
                {
                    // Not enough currency opens the store on the tab for the currency that was
                    // missing.
                    StoreManager.Instance.ShowDialog(null, null, (rType != StoreType.Coin) ? StoreDialogMgr.StoreTabEnum.Gem : StoreDialogMgr.StoreTabEnum.Coin);
                }
            }
        }
        // Runs whether or not a purchase happened, so the owned count always reflects the result.
        this.cs2DCtrl.UpdateKeyOwn(this.mCostID);
    }

    public void HideQianTong()
    {
        this.cs3DCtrl.ShowQianTong(LuckyDrawColor.Gold, false);
        this.cs3DCtrl.ShowQianTong(LuckyDrawColor.Silver, false);
    }

    public void PlayAudio(int audioIndex)
    {
        if (audioIndex == 0)
        {
            this.audioSource_Shake.Play();
        }
        else if (audioIndex == 1)
        {
            this.audioSource_ShowItem.Play();
        }
    }

    /// <summary>
    /// Found on first access and cached; it stays null and logs an error if no controller is in the
    /// scene.
    /// </summary>
    public static LuckyDrawController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (LuckyDrawController) UnityEngine.Object.FindObjectOfType(typeof(LuckyDrawController));
                if (instance == null)
                {
                    OutLog.Instance.LogError("Cannot find GameManager in current level.");
                }
            }
            return instance;
        }
    }
}
