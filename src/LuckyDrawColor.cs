/// <summary>
/// The two kinds of key draw: gold keys (potion 2002) and silver keys (potion 2001).
/// </summary>
public enum LuckyDrawColor
{
    Gold,
    Silver,
}
