/// <summary>
/// The kind of a card ability, as the card ability table gives it (a number).
/// </summary>
public enum AbilityType
{
}
