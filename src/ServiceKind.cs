/// <summary>
/// The game server's services; Tables maps each to its URL.
/// </summary>
public enum ServiceKind
{
    Login,
    AddFriend,
    DisposeInvitation,
    SaveCard,
    GetFriendList,
    GetInvitations,
    SearchPlayer,
    SetGems,
}
