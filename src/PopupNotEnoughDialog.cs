using UnityEngine;

/// <summary>
/// Says the player has not enough of a resource and offers the store on its tab (gems: the only
/// such resource); either button closes it and tells the callback.
/// </summary>
public class PopupNotEnoughDialog : MonoBehaviour
{
    public UILabel label_Desc;
    public GameObject obj_StoreButton;
    public GameObject obj_CancelButton;

    private voidDelegate onClose;

    public static void ShowDialog(ResourceType type, voidDelegate closeRecv)
    {
        GameObject go = Instantiate(Resources.Load(Const.popUplayerCellPath + "PopupNotEnoughDialog")) as GameObject;
        PopupLayer.Instance.PopupModelView(go.transform);
        PopupNotEnoughDialog dlg = go.GetComponent<PopupNotEnoughDialog>();
        dlg.onClose = closeRecv;
        dlg.label_Desc.text = TextLocalization.GetText("UI_Not_Enough_" + type + "_String");
    }

    void Start()
    {
        UIEventListener.Get(obj_StoreButton).onClick += OnButtonClick;
        UIEventListener.Get(obj_CancelButton).onClick += OnButtonClick;
    }

    void OnButtonClick(GameObject go)
    {
        PopupLayer.Instance.ClosePopupModelView();
        if (go == obj_StoreButton)
        {
            StoreManager.Instance.ShowDialog(null, null, StoreDialogMgr.StoreTabEnum.Gem);
        }
        if (onClose != null)
            onClose();
    }
}
