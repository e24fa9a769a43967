/// <summary>
/// The bomb a praying friend gives; 0 means none.
/// </summary>
public enum BombType
{
    NORMAL = 1,
    ATK,
    RANGE,
    FREE,
}
