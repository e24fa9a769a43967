/*
 * Builds a reward feedback popup. SetItems creates one item prefab per entry, fills it through
 * FeedBackItemCtrl and lays the items out in one of two grids. OnButtonClick runs the collected
 * close callbacks and then closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FeedBackItem
{
    public string title;
    public string description;
    public string spriteName;
    public int rarity;
    public bool isAlly;
}

public class FeedBackDialogCtrl : MonoBehaviour
{
    public voidDelegate onClose;
    [SerializeField]
    private GameObject gobj_CloseBtn;
    [SerializeField]
    private UIGrid csGrid1;
    [SerializeField]
    private UIGrid csGrid10;
    [SerializeField]
    private GameObject prefab_Item;

    private void OnButtonClick(GameObject go)
    {
        if (this.onClose != null)
        {
            this.onClose();
        }
        PopupLayer.Instance.ClosePopupModelView();
    }

    public void SetItems(List<FeedBackItem> items, voidDelegate closeRecv)
    {
        // One item goes into csGrid1, and two or more go into csGrid10; an empty list creates
        // nothing and repositions csGrid1.
        bool flag = items.Count > 1;
        for (int i = 0; i < items.Count; i++)
        {
            GameObject obj2 = UnityEngine.Object.Instantiate(this.prefab_Item) as GameObject;
            Transform transform = obj2.transform;
            transform.parent = !flag ? this.csGrid1.transform : this.csGrid10.transform;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            // Names are zero-padded to three digits, e.g. index 7 becomes "007".
            obj2.name = i.ToString("D3");
            FeedBackItemCtrl component = obj2.GetComponent<FeedBackItemCtrl>();
            // The description is passed as SetItem's num argument, so it lands in the item's
            // number label.
            component.SetItem(items[i].title, items[i].description, items[i].spriteName, items[i].rarity, items[i].isAlly);
        }
        if (flag)
        {
            this.csGrid10.Reposition();
        }
        else
        {
            this.csGrid1.Reposition();
        }
        // Combine appends closeRecv to any earlier callbacks, so two SetItems calls run both on
        // close; a null closeRecv leaves the chain unchanged.
        this.onClose = (voidDelegate) Delegate.Combine(this.onClose, closeRecv);
    }
}
