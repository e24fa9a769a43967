using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mailbox: messages wait in the order they came until ShowMessage opens the first in the
/// dialog; OK or Refuse closes it and passes the answer to the message's ms_delegate.
/// </summary>
public class MessageController : MonoBehaviour
{
    public delegate void MessageDelegate(Message message, MessageStatus status);

    public GameObject dialog;
    public UILabel titleLabel;
    public UILabel contantsLabel;
    public GameObject okButton;
    public GameObject refuseButton;

    private List<Message> messages = new List<Message>();
    private HashSet<string> messageIds = new HashSet<string>();
    private Message shownMessage;

    void Start()
    {
        UIEventListener.Get(okButton).onClick = OnOKClick;
        UIEventListener.Get(refuseButton).onClick = OnRefuseClick;
    }

    /// <summary>
    /// Queues the message, unless one with its id came before (a poll hands the same invitation
    /// again while it waits on the server).
    /// </summary>
    public void AddMessage(Message message)
    {
        if (message.id != null && !messageIds.Add(message.id))
        {
            return;
        }
        messages.Add(message);
    }

    /// <summary>
    /// Opens the first waiting message, unless one is open already; with none waiting nothing opens.
    /// </summary>
    public void ShowMessage()
    {
        if (shownMessage == null && messages.Count > 0)
        {
            shownMessage = messages[0];
            messages.RemoveAt(0);
        }
        if (shownMessage == null)
        {
            return;
        }
        titleLabel.text = shownMessage.title;
        contantsLabel.text = shownMessage.contants;
        dialog.SetActive(true);
    }

    private void Answer(MessageStatus status)
    {
        Message answered = shownMessage;
        shownMessage = null;
        dialog.SetActive(false);
        if (answered != null && answered.ms_delegate != null)
        {
            answered.ms_delegate(answered, status);
        }
    }

    private void OnOKClick(GameObject button)
    {
        Answer(MessageStatus.OK);
    }

    private void OnRefuseClick(GameObject button)
    {
        Answer(MessageStatus.REFUSE);
    }
}
