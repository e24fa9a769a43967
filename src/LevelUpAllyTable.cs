/*
 * Holds each ally's level and star progression, read from a tab-separated table, and computes the
 * ally's current max level, upgrade costs, property values and build cost from curve parameters.
 * LoadTable parses each row into a LevelUpAlly, takes its rarity from the ally tower table, and
 * sets it to level 1, star 1 through Upgrade. UpdateAlliesLevelData later re-runs Upgrade with
 * saved levels and stars, and SaveAllyDataToDB writes an ally's current level and star back to the
 * collected-ally store.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Each curve array holds the four coefficients that Calc reads; the cur fields and the property
/// values are derived, and only hold meaningful numbers after Upgrade has run.
/// </summary>
public class LevelUpAlly
{
    public int id;
    public int maxStar;
    public float[] maxLeveByStar;
    public string levelUpItem;
    public float[] levelUpCost;
    public string starUpItem;
    public float[] starUpCost;

    public int level;
    public int star;
    public int curMaxLevel;
    public float curLevelUpCost;
    public float curStarUpCost;

    public int buildBaseCost;//base cost of orbs for all allies
    public int curBuildCost;//cost of current ally's orbs
    public int rarity;      //use for build ally cost calculate

    public List<LevelUpProperty> propertyList = new List<LevelUpProperty>();

    /// <summary>
    /// Recomputes every derived value from the given level and star. Max level and star-up cost
    /// follow the star, and level-up cost follows the level. Each property's per-level growth is
    /// scaled by its star curve and applied level - 1 times, so at level 1 the value equals
    /// basicValue; for example, basicValue 100 with a growth of 5 gives 115 at level 4.
    /// </summary>
    public void Upgrade(int level, int star)
    {
        this.level = level;
        this.star = star;
        // The cast to int drops the fraction, so 20.7 becomes 20.
        curMaxLevel = (int)Calc(star, maxLeveByStar);
        curLevelUpCost = Calc(level, levelUpCost);
        curStarUpCost = Calc(star, starUpCost);

        foreach (LevelUpProperty luProp in propertyList)
        {
            luProp.grow = luProp.basicGrow * Calc(star, luProp.growZoomByStar);
            luProp.value = luProp.basicValue + luProp.grow * (level - 1);
        }
        curBuildCost = GlobalFormula.CalcAllyBuildCostOrbNum(buildBaseCost, level, star, rarity);
    }

    /// <summary>
    /// Returns the first property of that type, or null if there is none.
    /// </summary>
    public LevelUpProperty GetProperty(LevelUpProperty.PropertyType type)
    {
        foreach (LevelUpProperty prop in propertyList)
        {
            if (prop.type == type)
                return prop;
        }
        return null;
    }

    /// <summary>
    /// Evaluates a*seed^b + c*seed + d, with a, b, c and d taken from the first four entries; for
    /// example, [2, 2, 1, 0] at seed 3 gives 2*9 + 3 + 0 = 21. An array with fewer than four
    /// entries throws.
    /// </summary>
    private float Calc(float _seed, float[] _params)
    {
        return _params[0] * Mathf.Pow(_seed, _params[1]) + _params[2] * _seed + _params[3];
    }

}

public class LevelUpAllyTable : TableBase
{
    public Dictionary<int, LevelUpAlly> allTableDic = new Dictionary<int, LevelUpAlly>();

    private float[] ToFloatArray(string s)
    {
        string[] ss = s.Trim().Split('/');
        float[] fs = new float[ss.Length];
        for (int i = 0; i < ss.Length; i++)
        {
            // The invariant culture keeps "." as the decimal separator whatever the device locale.
            fs[i] = float.Parse(ss[i], System.Globalization.CultureInfo.InvariantCulture);
        }
        return fs;
    }

    /// <summary>
    /// Every allyID in dataDic must be a key of allTableDic; otherwise the indexer throws, and the
    /// loop stops there.
    /// </summary>
    public void UpdateAlliesLevelData(Dictionary<int, DBCollectedAllyData> dataDic)
    {
        foreach (DBCollectedAllyData du in dataDic.Values)
        {
            allTableDic[du.allyID].Upgrade(du.level, du.star);
        }
    }

    public LevelUpAlly GetLevelUpAllyData(int allyId)
    {
        if (allTableDic.ContainsKey(allyId))
        {
            return allTableDic[allyId];   
        }
        return null;
    }

    /// <summary>
    /// Writes a record with collectedNum 1 and the ally's current level and star, taking the
    /// monster id from the ally tower table. An unknown id writes nothing and returns false.
    /// </summary>
    public bool SaveAllyDataToDB(int allyId)
    {
        if (allTableDic.ContainsKey(allyId))
        {
            AllyTowerTable allyTable = Configurations.Instance.GetTabelByTabelType(ConfigType.AllyTowerTable) as AllyTowerTable;
            DBCollectedAllyData ally = new DBCollectedAllyData();
            ally.allyID = allyId;
            ally.monsterID = allyTable.GetAllyTowerByID(allyId).monsterID;
            ally.collectedNum = 1;
            ally.level = allTableDic[allyId].level;
            ally.star = allTableDic[allyId].star;
            CollectedAllyManager.SaveCollectedAlly(ally);
            return true;
        }
        return false;
    }

    public override void LoadTable()
    {
        tableName = "LevelUpAllyTable";

        string path = Const.TextTableConfigPath + tableName;
        TextAsset tableText = (TextAsset)Resources.Load(path, typeof(TextAsset));

        string tableStr = tableText.text;

        //md5 error detect
        UserDataUpdater.instance.JumpTableMD5Error(tableName, tableStr);

        // Fetched once before the loop, because every row needs its rarity from it.
        AllyTowerTable allyTable = Configurations.Instance.GetTabelByTabelType(ConfigType.AllyTowerTable) as AllyTowerTable;

        using (StringReader reader = new StringReader(tableStr))
        {
            string line = null;

            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                    continue;

                LevelUpAlly table = new LevelUpAlly();
                try
                {
                    string[] vals = line.Split(new string[] { "\t" },System.StringSplitOptions.None);

                    table.id = int.Parse(vals[0]);
                    table.maxStar = int.Parse(vals[1]);
                    table.maxLeveByStar = ToFloatArray(vals[2]);
                    table.levelUpItem = vals[3];
                    table.levelUpCost = ToFloatArray(vals[4]);
                    table.starUpItem = vals[5];
                    table.starUpCost = ToFloatArray(vals[6]);

                    // Property groups of four columns (name, base value, base growth, star zoom
                    // curve) start at column 7. A group is read only while a column exists after
                    // it, and an empty name ends the list; with 16 columns, the groups start at 7
                    // and 11, and column 15 holds the build base cost.
                    for (int i = 7; (i+4) < vals.Length; i+=4)
                    {
                        if (string.IsNullOrEmpty(vals[i]))
                            break;

                        LevelUpProperty property = new LevelUpProperty();
                        property.name = vals[i];
                        // The name column must match a PropertyType member; otherwise Enum.Parse
                        // throws and the row is dropped.
                        property.type = (LevelUpProperty.PropertyType)System.Enum.Parse(typeof(LevelUpProperty.PropertyType), vals[i]);
                        property.basicValue = float.Parse(vals[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                        property.basicGrow = float.Parse(vals[i + 2], System.Globalization.CultureInfo.InvariantCulture);
                        property.growZoomByStar = ToFloatArray(vals[i + 3]);

                        table.propertyList.Add(property);
                    }
                    //calcu orbs for build ally
                    table.buildBaseCost = int.Parse(vals[15]);
                    // Rarity has to be set before Upgrade, which passes it to the build cost
                    // formula.
                    table.rarity = allyTable.GetAllyTowerByID(table.id).Rarity;
                    // Fills in the level 1, star 1 values so the entry can be used before any
                    // saved data is applied.
                    table.Upgrade(1, 1);
                    allTableDic.Add(table.id, table);
                }
                catch
                {
                    // Any parse or lookup failure logs the row by id (0 if the id itself failed to
                    // parse), and the row is not added.
                    OutLog.Instance.LogError(tableName + " has exception Id" + table.id);
                }
            }
        }
    }
}
