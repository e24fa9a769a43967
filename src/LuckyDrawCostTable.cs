/*
 * Loads draw cost rows from tab-separated text into a dictionary keyed by option id. Each row
 * gives the cost type, cost item id, sprite, key count and rewards per draw. GetLuckyDrawCostInfo
 * looks a row up by id, while GetCostInfo scans for a row matching both key id and option id.
 * LoadTable has to run before either getter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LuckyDrawCost
{
    public int id;
    public string costType;
    public int costID;
    public string costSpriteName;
    public int costNum;
    /// <summary>
    /// LuckyDrawController gives rewards only for 1 or 10.
    /// </summary>
    public int rewardNum;
}

public class LuckyDrawCostTable : TableBase
{
    public Dictionary<int, LuckyDrawCost> allTableDic = new Dictionary<int, LuckyDrawCost>();

    /// <summary>
    /// Returns null when the id has no row.
    /// </summary>
    public LuckyDrawCost GetLuckyDrawCostInfo(int id)
    {
        if (this.allTableDic.ContainsKey(id))
        {
            return this.allTableDic[id];
        }
        return null;
    }

    /// <summary>
    /// Ids are unique dictionary keys, so at most one row matches; null also comes back when the
    /// option exists under a different costID.
    /// </summary>
    public LuckyDrawCost GetCostInfo(int costID, int id)
    {
        foreach (LuckyDrawCost cost in this.allTableDic.Values)
        {
            if ((cost.costID == costID) && (cost.id == id))
            {
                return cost;
            }
        }
        return null;
    }

    public override void LoadTable()
    {
        this.tableName = "LuckyDrawCostTable";
        string path = Const.TextTableConfigPath + this.tableName;
        TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        string str2 = asset.text;
        UserDataUpdater.instance.JumpTableMD5Error(this.tableName, str2);
        using (StringReader reader = new StringReader(str2))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Blank lines are not skipped; they fail int.Parse and are logged.
                if (!line.StartsWith("//"))
                {
                    LuckyDrawCost item = new LuckyDrawCost();
                    try
                    {
                        // Needs six columns; a shorter row throws and is logged.
                        string[] strArray = line.Split(new string[] { "\t" }, StringSplitOptions.None);
                        item.id = int.Parse(strArray[0]);
                        item.costType = strArray[1];
                        item.costID = int.Parse(strArray[2]);
                        item.costSpriteName = strArray[3];
                        item.costNum = int.Parse(strArray[4]);
                        item.rewardNum = int.Parse(strArray[5]);
                        // A repeated id throws here, so the first row stays.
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
