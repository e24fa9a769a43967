using UnityEngine;

/// <summary>
/// A message with a title and one close button; closing hides it and tells closeDialogViewDelegate.
/// </summary>
public class SimpleDialog : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel contentLabel;
    public GameObject closeButton;

    public voidDelegate closeDialogViewDelegate;

    void Start()
    {
        UIEventListener.Get(closeButton).onClick += OnCloseButtonClick;
    }

    public void SetContent(string title, string content)
    {
        titleLabel.text = title;
        contentLabel.text = content;
    }

    void OnCloseButtonClick(GameObject go)
    {
        gameObject.SetActive(false);
        if (closeDialogViewDelegate != null)
            closeDialogViewDelegate();
    }
}
