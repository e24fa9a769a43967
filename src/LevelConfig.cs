using System.Collections.Generic;

/// <summary>
/// A level of the map: its scene, texts (localization keys), hero slots, the hero of its ally
/// mode, the level it opens, and the player's stars and scores by mode.
/// </summary>
public class LevelConfig
{
    public int levelID;
    public int nextLevelID;
    public string name;
    public string description;
    public string sceneName;
    public string tbIcon;
    public int limitSlots;
    public int allyModelHeroID;
    public string notifText;
    public Dictionary<LevelModelType, LevelData> levelDataDic = new Dictionary<LevelModelType, LevelData>();
}
