/*
 * Fills one reward tile's name, count, optional description, icon and rarity rim. The values come
 * either as loose arguments or from a RewardItem, and callers can hide either label or the whole
 * tile.
 */
using UnityEngine;

public class FeedBackItemCtrl : MonoBehaviour
{
    [SerializeField]
    private UILabel label_Name;
    [SerializeField]
    private UILabel label_Num;
    [SerializeField]
    private UILabel label_Description;
    [SerializeField]
    private UISprite sprite_Icon;
    [SerializeField]
    private UISprite sprite_Rim;
    [SerializeField]
    private UIAtlas atlas_AllyIcon;

    /// <summary>
    /// activeSelf reports only the object's own flag, so this can be true while an inactive parent
    /// hides it.
    /// </summary>
    public bool Show
    {
        get
        {
            return base.gameObject.activeSelf;
        }
        set
        {
            base.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// The ally atlas is set only when isAllyTower is true; otherwise the icon keeps whatever atlas
    /// it already had, including one left by an earlier call.
    /// </summary>
    public void SetItem(string name, string num, string spriteName, int rarity, bool isAllyTower)
    {
        if (isAllyTower)
        {
            this.sprite_Icon.atlas = this.atlas_AllyIcon;
        }
        this.label_Name.text = name;
        this.label_Num.text = num;
        this.sprite_Icon.spriteName = spriteName;
        this.sprite_Rim.spriteName = UISupport.GetSpriteNameByRarity(rarity);
    }

    public void SetItem(RewardItem item)
    {
        // itemName and itemDesc are localization keys resolved through TextLocalization.
        this.label_Name.text = TextLocalization.GetText(item.itemName, new object[0]);
        this.label_Num.text = item.num.ToString();
        this.sprite_Icon.atlas = UISupport.GetAtlasByName(item.atlasName);
        this.sprite_Icon.spriteName = item.spriteName;
        this.sprite_Rim.spriteName = UISupport.GetSpriteNameByRarity(item.rarity);
        // label_Description is optional, so tiles without it skip the description.
        if (this.label_Description != null)
        {
            this.label_Description.text = TextLocalization.GetText(item.itemDesc, new object[0]);
        }
        // A negative count hides the number, e.g. -1; zero still shows "0".
        this.label_Num.enabled = item.num >= 0;
    }

    public void ShowNameLabel(bool show)
    {
        this.label_Name.enabled = show;
    }

    public void ShowNumLabel(bool show)
    {
        this.label_Num.enabled = show;
    }
}
