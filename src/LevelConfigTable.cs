using System;
using System.Collections.Generic;

/// <summary>
/// The map's levels (columns: levelID, nextLevelID, name, description, sceneName, tbIcon,
/// limitSlots, allyModelHeroID, notifText), the levels the player has opened and the map
/// sections unlocked.
/// </summary>
public class LevelConfigTable : TableBase
{
    /// <summary>Opened levels: level 0, and the next level of each level won in the story.</summary>
    public static List<int> unlockLevelsList = new List<int>();
    /// <summary>Map sections unlocked with keys or gems (saved as task 1).</summary>
    public static int hasUnlockedSection = 0;

    private Dictionary<int, LevelConfig> allTableDic = new Dictionary<int, LevelConfig>();

    /// <summary>The highest opened level.</summary>
    public int maxUnlockMapLevel
    {
        get
        {
            int max = 0;
            foreach (int levelID in unlockLevelsList)
            {
                max = Math.Max(max, levelID);
            }
            return max;
        }
    }

    public override void LoadTable()
    {
        tableName = "LevelConfigTable";
        ReadRows(vals =>
        {
            LevelConfig level = new LevelConfig();
            level.levelID = int.Parse(vals[0]);
            level.nextLevelID = int.Parse(vals[1]);
            level.name = vals[2];
            level.description = vals[3];
            level.sceneName = vals[4];
            level.tbIcon = vals[5];
            level.limitSlots = int.Parse(vals[6]);
            level.allyModelHeroID = int.Parse(vals[7]);
            level.notifText = vals[8];
            allTableDic.Add(level.levelID, level);
        });
    }

    /// <summary>Null for an id not in the table.</summary>
    public LevelConfig GetLevelConfigByLevelID(int levelID)
    {
        LevelConfig level;
        allTableDic.TryGetValue(levelID, out level);
        return level;
    }
}
