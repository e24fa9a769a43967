/// <summary>
/// Who the player is to the game server: the install id and the nickname.
/// </summary>
public class PlayerBaseInfo
{
    public string playerUUID;
    public string playerNickName;
}
