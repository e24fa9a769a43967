using UnityEngine;

/// <summary>
/// Too few keys for a draw: shows the keys owned and needed and the price of the missing ones;
/// OK (buy them and draw) and Cancel tell LuckyDrawController.OnPopupNotEnoughClose.
/// </summary>
public class LuckyDrawPopupNotEnoughCtrl : MonoBehaviour
{
    [SerializeField]
    private LuckyDrawController csDrawMain;
    [SerializeField]
    private GameObject obj_OKButton;
    [SerializeField]
    private GameObject obj_CancelButton;
    [SerializeField]
    private UILabel label_Own;
    [SerializeField]
    private UILabel label_Need;
    [SerializeField]
    private UILabel label_Price;
    [SerializeField]
    private UISprite sprite_Key;
    [SerializeField]
    private UISprite sprite_Cost;

    private void Start()
    {
        UIEventListener.Get(this.obj_OKButton).onClick = new UIEventListener.VoidDelegate(this.OnButtonClick);
        UIEventListener.Get(this.obj_CancelButton).onClick = new UIEventListener.VoidDelegate(this.OnButtonClick);
    }

    private void OnButtonClick(GameObject go)
    {
        this.csDrawMain.OnPopupNotEnoughClose(go == this.obj_OKButton);
    }

    public void ShowDialog(bool show)
    {
        base.gameObject.SetActive(show);
    }

    /// <summary>
    /// The price is that of the missing keys only, in the key's own currency.
    /// </summary>
    public void SetData(int own, int need, DrawKey drawKey)
    {
        this.label_Own.text = own.ToString();
        this.label_Need.text = need.ToString();
        this.sprite_Key.spriteName = drawKey.keySpriteName;
        this.label_Price.text = (drawKey.costNum * (need - own)).ToString();
        this.sprite_Cost.spriteName = drawKey.costSpriteName;
    }
}
