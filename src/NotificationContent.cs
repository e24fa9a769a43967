/// <summary>
/// One local notification text: its type and subtype, the Localization key and the delay in seconds.
/// </summary>
public class NotificationContent
{
    public int id;
    public int type;
    public int subType;
    public string textLocKey;
    public int second;
}
