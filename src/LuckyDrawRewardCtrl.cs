/*
 * Shows a key draw's result in two steps: StartShake puts the keys spent on screen, then
 * ShowRewards hides that and starts a coroutine that fills the item slots one at a time. Close and
 * Draw Again are hidden while the coroutine runs and come back only once it ends, so the player
 * cannot leave or draw again in the middle of a reveal. ClearRewards hides the slots and both
 * panels, ready for the next draw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The key draw's reward panel: while the pot shakes it shows the keys spent, then reveals the
/// rewards one by one (a duplicate ally shown turned into a soul stone, potion 3002). Close and
/// Draw Again call back LuckyDrawController.
/// </summary>
public class LuckyDrawRewardCtrl : MonoBehaviour
{
    /// <summary>
    /// Set when the player leaves the gem store (StoreBuyGems.storeclosebutton), which ends the
    /// tutorial's store step.
    /// </summary>
    public static bool tutoendgivegift;
    [SerializeField]
    private LuckyDrawController csDrawMain;
    [SerializeField]
    private GameObject obj_Spent;
    [SerializeField]
    private UISprite sprite_SpentKey;
    [SerializeField]
    private UILabel label_SpentNum;
    [SerializeField]
    private GameObject obj_Panel;
    [SerializeField]
    private UISprite[] sprite_Items;
    [SerializeField]
    private UILabel[] label_Items;
    [SerializeField]
    private GameObject obj_CloseButton;
    [SerializeField]
    private GameObject obj_DrawAgainButton;
    /// <summary>
    /// Seconds between reveals. A duplicate ally waits two intervals: one before it turns into the
    /// soul stone and one after.
    /// </summary>
    [SerializeField]
    private float revealInterval = 0.2f;
    [SerializeField]
    private string soulStoneSpriteName = "soul_stone";

    private void Start()
    {
        UIEventListener.Get(this.obj_CloseButton).onClick = new UIEventListener.VoidDelegate(this.OnButtonClick);
        UIEventListener.Get(this.obj_DrawAgainButton).onClick = new UIEventListener.VoidDelegate(this.OnButtonClick);
    }

    private void OnButtonClick(GameObject go)
    {
        // Any button other than Draw Again is taken as Close.
        if (go == this.obj_DrawAgainButton)
        {
            this.csDrawMain.OnDrawAgainRequest();
        }
        else
        {
            // Close tells the controller twice, first OnCloseReward and then OnFeedBackClose.
            this.csDrawMain.OnCloseReward();
            this.csDrawMain.OnFeedBackClose();
        }
    }

    public void StartShake(int costNum, string keySpriteName)
    {
        this.sprite_SpentKey.spriteName = keySpriteName;
        // A costNum of 10 shows as "-10".
        this.label_SpentNum.text = "-" + costNum;
        this.obj_Spent.SetActive(true);
    }

    /// <summary>
    /// changedIndexes are the rewards that were allies already owned.
    /// </summary>
    public void ShowRewards(List<LuckyDrawInfo> rewards, List<int> changedIndexes)
    {
        this.obj_Spent.SetActive(false);
        this.obj_Panel.SetActive(true);
        base.StartCoroutine(this.RevealRewards(rewards, changedIndexes));
    }

    private IEnumerator RevealRewards(List<LuckyDrawInfo> rewards, List<int> changedIndexes)
    {
        this.obj_CloseButton.SetActive(false);
        this.obj_DrawAgainButton.SetActive(false);
        // Stops at the shorter of the rewards and the slots, so a sixth reward with five slots is
        // never shown.
        for (int i = 0; (i < rewards.Count) && (i < this.sprite_Items.Length); i++)
        {
            this.csDrawMain.PlayAudio(1);
            this.sprite_Items[i].spriteName = rewards[i].spriteName;
            this.label_Items[i].text = TextLocalization.GetText("UI_LD_Reward_Item_String", new object[] { TextLocalization.GetText(rewards[i].name, new object[0]), rewards[i].itemQty });
            this.sprite_Items[i].gameObject.SetActive(true);
            // Indexes in changedIndexes are positions in rewards, which match the slot index i.
            // With five rewards, one duplicate and a 0.2 s interval, the buttons return after 1.2
            // s.
            if (changedIndexes.Contains(i))
            {
                yield return new WaitForSeconds(this.revealInterval);
                this.sprite_Items[i].spriteName = this.soulStoneSpriteName;
                this.label_Items[i].text = TextLocalization.GetText("UI_LD_Ally_To_Stone_String", new object[] { TextLocalization.GetText(rewards[i].name, new object[0]) });
            }
            yield return new WaitForSeconds(this.revealInterval);
        }
        this.obj_CloseButton.SetActive(true);
        this.obj_DrawAgainButton.SetActive(true);
    }

    /// <summary>
    /// Hides every item slot so the next reveal starts with none shown.
    /// </summary>
    public void ClearRewards()
    {
        foreach (UISprite sprite in this.sprite_Items)
        {
            sprite.gameObject.SetActive(false);
        }
        this.obj_Spent.SetActive(false);
        this.obj_Panel.SetActive(false);
    }
}
