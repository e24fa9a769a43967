using System.Collections.Generic;

/// <summary>
/// A bomb: how many the player owns, its price in gems, and how long friends take to pray it
/// ready (seconds, by number of praying friends: time_list[0] for one).
/// </summary>
public class Bomb
{
    public int bombID;
    public int own;
    public int costGem;
    public List<int> time_list = new List<int>();
}
