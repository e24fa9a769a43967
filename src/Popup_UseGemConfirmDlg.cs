/*
 * Asks through a modal popup whether to spend gems. PopupDialog loads the prefab, pushes it onto
 * PopupLayer's stack, and fills in the labels and callback. Start wires both buttons to one
 * handler, which closes the top popup and passes true only for OK.
 */
using UnityEngine;

/// <summary>
/// Asks whether to spend gems: OK answers true, Cancel false, and the dialog closes.
/// </summary>
public class Popup_UseGemConfirmDlg : MonoBehaviour
{
    public UILabel label_GemNum;
    public UILabel label_Desc;
    public GameObject obj_OKButton;
    public GameObject obj_CancelButton;

    private boolDelegate onConfirm;

    public static void PopupDialog(int gemNum, string desc, boolDelegate confirmRecv)
    {
        GameObject go = Instantiate(Resources.Load(Const.popUplayerCellPath + "Popup_UseGemConfirmDlg")) as GameObject;
        PopupLayer.Instance.PopupModelView(go.transform);
        Popup_UseGemConfirmDlg dlg = go.GetComponent<Popup_UseGemConfirmDlg>();
        dlg.label_GemNum.text = gemNum.ToString();
        dlg.label_Desc.text = desc;
        dlg.onConfirm = confirmRecv;
    }

    void Start()
    {
        UIEventListener.Get(obj_OKButton).onClick += OnButtonClick;
        UIEventListener.Get(obj_CancelButton).onClick += OnButtonClick;
    }

    void OnButtonClick(GameObject go)
    {
        // The popup closes before the callback runs. If the callback opens another popup, that
        // popup is then on top and stays open.
        PopupLayer.Instance.ClosePopupModelView();
        if (onConfirm != null)
            onConfirm(go == obj_OKButton);
    }
}
