/// <summary>
/// A message for the mailbox (MessageController): what it shows, and who hears the player's answer;
/// the mailbox takes a message with a given id once.
/// </summary>
public class Message
{
    public string id;
    public string title;
    public string contants;
    public MessageController.MessageDelegate ms_delegate;
}
