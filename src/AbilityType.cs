/// <summary>
/// Kinds of card ability, as numbered in the card ability table.
/// </summary>
public enum AbilityType
{
    Attack,
    Defense,
    Heal,
    Speed,
}
