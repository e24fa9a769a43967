/*
 * Public-field record for one prayer friend; friend_type starts at the ISUSERS value and the other
 * ints at zero.
 */
using UnityEngine;

public class PrayPlayer
{
    public string id;
    public string name;
    public string picUrl;
    public Texture pic;
    public int bomb_type;
    public int use_status;
    public int remainTime;
    public int flag;
    public int friend_type = (int)PrayPlayerFriendType.ISUSERS;
}
