/*
 * Asks the server whether this build's version is current and shows a dialog with buttons that
 * depend on the reply. Start wires every button handler and sends the GET. The callback either
 * goes straight to the center server on a failed request, or deserializes the reply and passes it
 * to ShowDialog. ShowDialog stores the update URL that both update buttons later open. Cancel and
 * confirm continue to the center server, while close only hides the object.
 */
using UnityEngine;

public class CheckVersionFromServerController : MonoBehaviour
{
    public GameObject dialog;
    public UILabel titleLabel;
    public UILabel descLabel;
    public UIButton optionalCancelButton;
    public UIButton optionalUpdateButton;
    public UIButton compulsiveUpdateButton;
    public UIButton confirmButton;
    public UIButton closeButton;
    [HideInInspector]
    public string updateURL;

    // Use this for initialization
    void Start()
    {
        EventDelegate.Add(optionalCancelButton.onClick, CancelButtonOnClick);
        // The optional update button shares the compulsive handler, so both open updateURL.
        EventDelegate.Add(optionalUpdateButton.onClick, CompulsiveUpdateButtonOnClick);
        EventDelegate.Add(compulsiveUpdateButton.onClick, CompulsiveUpdateButtonOnClick);
        EventDelegate.Add(confirmButton.onClick, ConfirmButtonOnClick);
        EventDelegate.Add(closeButton.onClick, CloseButtonOnClick);

        // The URL template comes from the INI loaded at start-up and is filled with the game
        // version and cooperator id, so the start-up configuration must already have run.
        ServerManager.Instance.GET(string.Format(ServerManager.updateVersionUrl, GameVersionManager.Instance.gameVersion, ServerManager.cooperatorID), CheckVersionCallBack);
    }

    /// <summary>
    /// The version check's answer picks the dialog; without an answer the game goes on to the
    /// center server.
    /// </summary>
    private void CheckVersionCallBack(string status, string text)
    {
        // A non-null status means the request failed.
        if (status != null)
        {
            ServerManager.Instance.InitCenterServer();
            return;
        }
        msg.to.CheckVersionToMsg answer = new DeJson.Deserializer().Deserialize<msg.to.CheckVersionToMsg>(text);
        ShowDialog(answer.url, answer.title, answer.desc, answer.ret, answer.update_level);
    }

    public void ShowDialog(string url, string title, string desc, int ret, int update_level)
    {
        dialog.SetActive(true);

        updateURL = url;
        titleLabel.text = title;
        descLabel.text = desc;

        // ret=1 offers an update: update_level 0 shows cancel and update, and any other level
        // shows only the compulsive button, which leaves no way on to the center server. ret=2
        // shows confirm, ret=3 continues at once, and ret=4 marks maintenance with only a close
        // button.
        if (ret == 1)
        {
            if (update_level == 0)
            {
                optionalCancelButton.gameObject.SetActive(true);
                optionalUpdateButton.gameObject.SetActive(true);
            }
            else
            {
                compulsiveUpdateButton.gameObject.SetActive(true);
            }
        }
        else if (ret == 2)
        {
            confirmButton.gameObject.SetActive(true);
        }
        else if (ret == 3)
        {
            // The dialog was activated above, so it is hidden again before continuing.
            dialog.SetActive(false);
            ServerManager.Instance.InitCenterServer();
        }
        else if (ret == 4)
        {
            closeButton.gameObject.SetActive(true);
            // Closing afterwards does not start the center server.
            ServerManager.serverStatus = ServerStatus.Maintenance;
        }
    }

    private void CancelButtonOnClick()
    {
        ServerManager.Instance.InitCenterServer();
        // Deactivates the whole controller object, not just the dialog.
        gameObject.SetActive(false);
    }

    private void CompulsiveUpdateButtonOnClick()
    {
        Application.OpenURL(updateURL);
    }

    private void ConfirmButtonOnClick()
    {
        ServerManager.Instance.InitCenterServer();
        gameObject.SetActive(false);
    }

    private void CloseButtonOnClick()
    {
        gameObject.SetActive(false);
    }
}
