/// <summary>
/// One row of the card ability table. type is an AbilityType number.
/// </summary>
public class CardAbility
{
    public int abilityID;
    public int type;
    public string discreption;
    public string spriteName;
    public string atlasName;
}
