/*
 * Drives one draw box, chosen by its costID. Start looks up its DrawKey, sets the owned-key icon
 * and both buttons' prices, routes both button clicks to OnDrawButtonClick and writes the
 * guaranteed ten-draw reward text. A click sends costID and the button's drawID to
 * LuckyDrawController.OnDrawRequest. UpdateKeyOwn refreshes the owned count and the "new" markers,
 * and it reads mDrawKey, which Start sets.
 */
using UnityEngine;

public class LuckyDrawBoxCtrl : MonoBehaviour
{
    /// <summary>
    /// Set per instance; it picks the DrawKey row and the guaranteed reward, and decides which
    /// UpdateKeyOwn calls this box answers.
    /// </summary>
    public int costID;
    public LuckyDrawNewController newcontroller;
    [SerializeField]
    private LuckyDrawButton cs_DrawBtn1;
    [SerializeField]
    private LuckyDrawButton cs_DrawBtn10;
    [SerializeField]
    private LuckyDrawController csDrawMain;
    [SerializeField]
    private GameObject obj_ShakeBox;
    [SerializeField]
    private UILabel label_MustHave;
    [SerializeField]
    private UILabel label_YouOwn;
    [SerializeField]
    private UIFadeAnimation csFadeAnim;
    [SerializeField]
    private UISprite sprite_YouOwn;
    /// <summary>
    /// Null until Start runs.
    /// </summary>
    private DrawKey mDrawKey;

    private void Start()
    {
        DrawKeyTable tabelByTabelType = Configurations.Instance.GetTabelByTabelType(ConfigType.DrawKeyTable) as DrawKeyTable;
        // costID needs a DrawKeyTable row; without one the key is null and the next line throws.
        this.mDrawKey = tabelByTabelType.GetDrawKeyByID(this.costID);
        this.sprite_YouOwn.spriteName = this.mDrawKey.keySpriteName;
        LuckyDrawCostTable table2 = Configurations.Instance.GetTabelByTabelType(ConfigType.LuckyDrawCostTable) as LuckyDrawCostTable;
        // Both buttons show the same key sprite, each with the cost count of its own drawID row.
        this.cs_DrawBtn1.SetButton(table2.GetLuckyDrawCostInfo(this.cs_DrawBtn1.drawID).costNum, this.mDrawKey.keySpriteName);
        this.cs_DrawBtn10.SetButton(table2.GetLuckyDrawCostInfo(this.cs_DrawBtn10.drawID).costNum, this.mDrawKey.keySpriteName);
        // Passes its own costID, so the id check in UpdateKeyOwn lets the first refresh through.
        this.UpdateKeyOwn(this.costID);
        // Plain assignment replaces any earlier onClick on these buttons.
        UIEventListener.Get(this.cs_DrawBtn1.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnDrawButtonClick);
        UIEventListener.Get(this.cs_DrawBtn10.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnDrawButtonClick);
        LuckyDrawTable table3 = Configurations.Instance.GetTabelByTabelType(ConfigType.LuckyDrawTable) as LuckyDrawTable;
        LuckyDrawInfo info = table3.GetClone(table3.GetMustHaveID(this.costID));
        // The guaranteed entry's description key is localized and inserted into the ten-draw text.
        this.label_MustHave.text = TextLocalization.GetText("UI_Luckydraw_Desc_Drop_on_10d_String", new object[] { TextLocalization.GetText(info.description, new object[0]) });
    }

    private void Update()
    {
    }

    public void OnDrawButtonClick(GameObject go)
    {
        // The clicked object tells which of the two buttons fired the shared handler; any other
        // object does nothing.
        if (go == this.cs_DrawBtn1.gameObject)
        {
            this.csDrawMain.OnDrawRequest(this.costID, this.cs_DrawBtn1.drawID);
        }
        else if (go == this.cs_DrawBtn10.gameObject)
        {
            this.csDrawMain.OnDrawRequest(this.costID, this.cs_DrawBtn10.drawID);
        }
    }

    public void ShowBox(bool show)
    {
        this.csFadeAnim.PlayAnim(show, false);
    }

    public void UpdateKeyOwn(int costID)
    {
        // Every refresh reaches both boxes, so an id for the other box returns early.
        if (costID != this.costID)
        {
            return;
        }
        PotionTable tabelByTabelType = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
        this.label_YouOwn.text = tabelByTabelType.GetPotionOwn(this.mDrawKey.keyID).ToString();
        // Key ids are looked up as potions; the count also drives the "new" markers, which show at
        // 1 and at 9 keys.
        this.newcontroller.DrawNewController(this.mDrawKey.keyID, tabelByTabelType.GetPotionOwn(this.mDrawKey.keyID));
    }
}
