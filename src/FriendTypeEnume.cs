/// <summary>
/// What a friend is picked from the friend view for.
/// </summary>
public enum FriendTypeEnume
{
    ForPray,
}
