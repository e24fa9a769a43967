/// <summary>
/// One row of the card table. cardType is a CardType number; a sprite cell of "null" means none.
/// </summary>
public class Card
{
    public int cardId;
    public string cardName;
    public int cardType;
    public int attack;
    public int speed;
    public int hp;
    public string srpiteName;
    public string atlasName;
    public int modelID;
    public string animationName;
    public float animationEfectTime;
}
