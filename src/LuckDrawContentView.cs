using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gem ballot's result popup (Reward1 or Reward5 prefab): shows each drawn reward and gives it
/// to the player; OK closes the popup.
/// </summary>
public class LuckDrawContentView : MonoBehaviour
{
    public UISprite[] sprite_Items;
    public UILabel[] label_Items;
    public GameObject obj_OKButton;

    private void Start()
    {
        UIEventListener.Get(this.obj_OKButton).onClick = new UIEventListener.VoidDelegate(this.OnOKClick);
    }

    private void OnOKClick(GameObject go)
    {
        PopupLayer.Instance.ClosePopupModelView();
    }

    public void InitLuckDetial(List<GatchaTemplate> gatchaList)
    {
        for (int i = 0; i < gatchaList.Count; i++)
        {
            GatchaTemplate gatcha = gatchaList[i];
            this.sprite_Items[i].spriteName = gatcha.spriteName;
            this.label_Items[i].text = TextLocalization.GetText("UI_LD_Reward_Item_String", new object[] { TextLocalization.GetText(gatcha.name, new object[0]), gatcha.itemQty });
            this.GiveReward(gatcha);
        }
    }

    /// <summary>
    /// The ballot's rewards are coins, potions (keys among them) and bombs.
    /// </summary>
    private void GiveReward(GatchaTemplate gatcha)
    {
        switch (gatcha.itemType)
        {
            case "Coin":
                TempleData.Instance.AddResource(StoreType.Coin, gatcha.itemQty, true);
                break;

            case "Potion":
                (Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable).AddPotion(gatcha.itemID, gatcha.itemQty, true);
                break;

            case "Bomb":
                (Configurations.Instance.GetTabelByTabelType(ConfigType.BombTable) as BombTable).AddBomb(gatcha.itemID, gatcha.itemQty, true);
                break;
        }
    }
}
