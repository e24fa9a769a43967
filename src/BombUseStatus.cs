/// <summary>
/// Where a praying friend stands: picked, invited, or praying with a bomb in use.
/// </summary>
public enum BombUseStatus
{
    SELECT,
    INVITE,
    USE,
}
