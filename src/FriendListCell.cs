using UnityEngine;

/// <summary>
/// One row of the friend list: shows a friend's nickname; a tap picks that friend.
/// </summary>
public class FriendListCell : MonoBehaviour
{
    public UILabel nameLabel;

    private FriendListController friendListController;
    private NetFriend friend;

    public void SetFriendListController(FriendListController controller)
    {
        friendListController = controller;
    }

    public void SetPlayerData(NetFriend netFriend)
    {
        friend = netFriend;
        nameLabel.text = netFriend.nickname;
    }

    /// <summary>
    /// Empties the row; an empty row picks no one.
    /// </summary>
    public void ClearCell()
    {
        friend = null;
        nameLabel.text = "";
    }

    void OnClick()
    {
        if (friend != null)
        {
            friendListController.Selected(friend.uuid);
        }
    }
}
