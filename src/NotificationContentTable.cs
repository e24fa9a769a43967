using System.Collections.Generic;

/// <summary>
/// Local notification texts by type (Notification.NotifType_*) and subtype; a subtype has one or
/// more texts to choose from.
/// </summary>
public class NotificationContentTable : TableBase
{
    private List<NotificationContent> allTableList = new List<NotificationContent>();

    /// <summary>
    /// The type's subtypes, each once, in table order.
    /// </summary>
    public List<int> getSubTypeListByType(int type)
    {
        List<int> subTypes = new List<int>();
        foreach (NotificationContent content in allTableList)
        {
            if (content.type == type && !subTypes.Contains(content.subType))
                subTypes.Add(content.subType);
        }
        return subTypes;
    }

    public List<NotificationContent> getNotifContentListByTypeAndSubType(int type, int subType)
    {
        return allTableList.FindAll(content => content.type == type && content.subType == subType);
    }

    /// <summary>
    /// Row layout: id, type, subtype, Localization key, seconds.
    /// </summary>
    public override void LoadTable()
    {
        this.tableName = "NotificationContentTable";
        NotificationContent item = null;
        ReadRows(vals =>
        {
            item = new NotificationContent();
            item.id = int.Parse(vals[0]);
            item.type = int.Parse(vals[1]);
            item.subType = int.Parse(vals[2]);
            item.textLocKey = vals[3];
            item.second = int.Parse(vals[4]);
            allTableList.Add(item);
        }, line => " has exception Id" + item.id);
    }
}
