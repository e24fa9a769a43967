/// <summary>
/// Kinds of card, as numbered in the card table.
/// </summary>
public enum CardType
{
    Normal,
    Elite,
    Boss,
}
