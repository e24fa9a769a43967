/// <summary>
/// A potion or key: how many the player owns and its price in gems.
/// </summary>
public class Potion
{
    public int own;
    public int costGem;
}
