using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The modal popup stack: a popped-up view goes on top of the others, and closing takes the top
/// one away (or all of them).
/// </summary>
public class PopupLayer : MonoBehaviour
{
    private static PopupLayer instance;
    public static PopupLayer Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("PopupLayer");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<PopupLayer>();
            }
            return instance;
        }
    }

    public List<Transform> modelViewList = new List<Transform>();

    private const float popUpTextTime = 2f;

    public void PopupModelView(UICamera uiCamera, Transform view, bool isModel)
    {
        view.parent = transform;
        view.gameObject.SetActive(true);
        modelViewList.Add(view);
    }

    public void PopupModelView(Transform view)
    {
        PopupModelView(null, view, true);
    }

    public void ClosePopupModelView()
    {
        if (modelViewList.Count == 0)
            return;
        Transform top = modelViewList[modelViewList.Count - 1];
        modelViewList.RemoveAt(modelViewList.Count - 1);
        if (top != null)
            Destroy(top.gameObject);
    }

    public void CloseAllModelViews()
    {
        while (modelViewList.Count > 0)
            ClosePopupModelView();
    }

    /// <summary>
    /// A line of text over everything, gone after two seconds.
    /// </summary>
    public void PopUpText(string text)
    {
        GameObject go = new GameObject("PopUpText");
        go.transform.parent = transform;
        go.AddComponent<UILabel>().text = text;
        Destroy(go, popUpTextTime);
    }
}
