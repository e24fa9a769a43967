/// <summary>
/// One reward of the gem ballot, drawn by its weight.
/// </summary>
public class GatchaTemplate
{
    public int gatchaID;
    public int weight;
    public string itemType;
    public int itemID;
    public int itemQty;
    public string name;
    public string atlasName;
    public string spriteName;
}
