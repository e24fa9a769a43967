/// <summary>
/// Links a card to one of its abilities at a level.
/// </summary>
public class CardAndAbility
{
    public int cardID;
    public int abilityID;
    public int level;
}
