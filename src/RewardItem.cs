/// <summary>
/// One entry of a reward list: localization keys for its name and description, the count (a
/// negative count hides it), the icon's atlas and sprite, and the rarity that picks the rim.
/// </summary>
public class RewardItem
{
    public string itemName;
    public string itemDesc;
    public int num;
    public string atlasName;
    public string spriteName;
    public int rarity;
}
