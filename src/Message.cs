/// <summary>
/// A message for the mailbox (MessageController): what it shows, and who hears the player's answer.
/// </summary>
public class Message
{
    public string title;
    public string contants;
    public MessageController.MessageDelegate ms_delegate;
}
