/// <summary>
/// Whether a praying friend plays the game too.
/// </summary>
public enum PrayPlayerFriendType
{
    ISUSERS,
    NOTUSER,
}
