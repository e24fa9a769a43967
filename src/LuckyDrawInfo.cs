/// <summary>
/// One reward of the key draw. itemType is Potion, Bomb, Coin, Gem or Ally (then rarity picks the
/// ally); description is a Localization key.
/// </summary>
public class LuckyDrawInfo
{
    public int id;
    public int costID;
    public int weight;
    public bool mustHave;
    public string itemType;
    public int itemID;
    public int itemQty;
    public int rarity;
    public string name;
    public string atlasName;
    public string spriteName;
    public string description;

    /// <summary>A copy, so a draw may rewrite its rewards without touching the table.</summary>
    public LuckyDrawInfo Clone()
    {
        return (LuckyDrawInfo)MemberwiseClone();
    }
}
