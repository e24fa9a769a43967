/// <summary>
/// A level of the map. Smallest form for the battle part until the Save data part lands.
/// </summary>
public class LevelConfig
{
    public int levelID;
}
