/*
 * Loads per-monster growth data and computes stat values for a given level and star. LoadTable
 * parses each tab-separated row into a LevelUpMonster whose properties come from groups of four
 * columns. It then calls Upgrade(1, 1) so every entry starts at level one, one star. Upgrade
 * recomputes each property's per-level growth from a star curve and its value from that growth,
 * and GetProperty finds a property by type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LevelUpMonster
{
    public int id;
    public int level;
    public int star;
    public int basicCreateOrb;
    /// <summary>
    /// GetProperty returns the first entry of a type, so a repeated type shadows later ones.
    /// </summary>
    public List<LevelUpProperty> propertyList = new List<LevelUpProperty>();

    /// <summary>
    /// grow = basicGrow * Calc(star, curve), value = basicValue + grow * (level - 1); e.g. base
    /// 100, basicGrow 5, curve factor 2, level 4 gives grow 10 and value 130. At level 1 the value
    /// equals basicValue for any star.
    /// </summary>
    public void Upgrade(int level, int star)
    {
        this.level = level;
        this.star = star;
        foreach (LevelUpProperty i in this.propertyList)
        {
            i.grow = i.basicGrow * this.Calc((float) star, i.growZoomByStar);
            i.value = i.basicValue + (i.grow * (level - 1));
        }
    }

    public LevelUpProperty GetProperty(LevelUpProperty.PropertyType type)
    {
        foreach (LevelUpProperty i in this.propertyList)
        {
            if (i.type == type)
            {
                return i;
            }
        }
        return null;
    }

    /// <summary>
    /// Evaluates p0 * seed^p1 + p2 * seed + p3, so _params needs at least four entries or it
    /// throws; e.g. {1, 2, 0, 0} at star 3 gives 9.
    /// </summary>
    private float Calc(float _seed, float[] _params)
    {
        return ((_params[0] * Mathf.Pow(_seed, _params[1])) + (_params[2] * _seed)) + _params[3];
    }
}

public class LevelUpMonsterTable : TableBase
{
    public Dictionary<int, LevelUpMonster> allTableDic = new Dictionary<int, LevelUpMonster>();

    /// <summary>
    /// Invariant culture makes "." the decimal mark whatever the device locale; e.g. "1/2/0/0"
    /// gives {1, 2, 0, 0}.
    /// </summary>
    private float[] ToFloatArray(string s)
    {
        string[] strArray = s.Trim().Split(new char[] { '/' });
        float[] numArray = new float[strArray.Length];
        for (int i = 0; i < strArray.Length; i++)
        {
            numArray[i] = float.Parse(strArray[i], System.Globalization.CultureInfo.InvariantCulture);
        }
        return numArray;
    }

    public override void LoadTable()
    {
        this.tableName = "LevelUpMonsterTable";
        string path = Const.TextTableConfigPath + this.tableName;
        TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        string str2 = asset.text;
        UserDataUpdater.instance.JumpTableMD5Error(this.tableName, str2);
        using (StringReader reader = new StringReader(str2))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (!line.StartsWith("//"))
                {
                    LevelUpMonster item = new LevelUpMonster();
                    try
                    {
                        string[] strArray = line.Split(new string[] { "\t" }, StringSplitOptions.None);
                        item.id = int.Parse(strArray[0]);
                        // From column 1, groups of four (name, base value, base growth, curve) are
                        // read until a name is empty or fewer than four columns remain; with ten
                        // columns, only the groups at 1 and 5 are read, leaving column 9.
                        for (int i = 1; (i + 4) <= strArray.Length; i = i + 4)
                        {
                            if (string.IsNullOrEmpty(strArray[i]))
                            {
                                break;
                            }
                            LevelUpProperty prop = new LevelUpProperty();
                            prop.name = strArray[i];
                            // Case-sensitive parse, so a name that doesn't match an enum member
                            // exactly throws and drops the whole row.
                            prop.type = (LevelUpProperty.PropertyType) Enum.Parse(typeof(LevelUpProperty.PropertyType), strArray[i], false);
                            prop.basicValue = float.Parse(strArray[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                            prop.basicGrow = float.Parse(strArray[i + 2], System.Globalization.CultureInfo.InvariantCulture);
                            prop.growZoomByStar = this.ToFloatArray(strArray[i + 3]);
                            item.propertyList.Add(prop);
                        }
                        // The orb count is at fixed column 9, whatever number of property groups
                        // was read.
                        item.basicCreateOrb = int.Parse(strArray[9]);
                        // Fills grow and value so each entry holds usable numbers before any later
                        // Upgrade call.
                        item.Upgrade(1, 1);
                        // A repeated id throws here, so the first row stays and the later one is
                        // logged.
                        this.allTableDic.Add(item.id, item);
                    }
                    catch
                    {
                        OutLog.Instance.LogError(this.tableName + " has exception Id" + item.id);
                    }
                }
            }
        }
    }
}
