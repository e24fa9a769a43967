using UnityEngine;
using LitJson;

/// <summary>
/// The friend picker: one cell per friend of a server friend list; a tap on a cell hands that
/// friend to selectDelegate.
/// </summary>
public class FriendViewController : MonoBehaviour
{
    public delegate void SelectFriend(NetFriend friend);

    public SelectFriend selectDelegate;

    public UILabel titleLabel;
    public UIGrid grid;
    /// <summary>
    /// The inactive cell each friend's cell is copied from.
    /// </summary>
    public GameObject cellTemplate;

    public void InitFriendView(string json, FriendTypeEnume type)
    {
        titleLabel.text = Localization.Get("UI_FriendView_" + type + "_String");
        JsonData jd = JsonMapper.ToObject(json);
        for (int i = 0; i < jd.Count; ++i)
        {
            NetFriend friend = new NetFriend();
            friend.nickname = "" + jd[i]["nickname"];
            friend.uuid = "" + jd[i]["friend_udid"];

            GameObject cell = Instantiate(cellTemplate) as GameObject;
            cell.name = friend.uuid;
            cell.transform.parent = grid.transform;
            cell.SetActive(true);
            cell.GetComponentInChildren<UILabel>().text = friend.nickname;
            UIEventListener.Get(cell).onClick = delegate(GameObject go)
            {
                if (selectDelegate != null)
                {
                    selectDelegate(friend);
                }
            };
        }
        grid.Reposition();
    }
}
