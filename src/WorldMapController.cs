/// <summary>
/// The map screen. Smallest form for the battle part until the World map part lands: the level
/// chosen on the map.
/// </summary>
public class WorldMapController
{
    public static LevelConfig selectLevelConfig;
}
