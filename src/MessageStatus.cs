/// <summary>
/// The player's answer to a message.
/// </summary>
public enum MessageStatus
{
    OK,
    REFUSE,
}
