using UnityEngine;

/// <summary>
/// The world map screen; selectLevelConfig is the level the player chose to play.
/// </summary>
public class WorldMapController : MonoBehaviour
{
    public static LevelConfig selectLevelConfig;
}
