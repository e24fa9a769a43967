/*
 * Loads a tab-separated text table of monster strength into allTableDic, keyed by level id, and
 * looks up entries by level and difficulty index. Each data row is an id column followed by any
 * number of slash-separated "level/star/bomb" fields, and each field becomes one LevelStrengthData
 * in column order. Rows that fail to parse are logged and left out.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LevelStrengthData
{
    public int monsterLevel;
    public int monsterStar;
    public int bombStrength;
}
public class LevelStrength
{
    public int levelId;
    public List<LevelStrengthData> strengthList = new List<LevelStrengthData>();
}
public class LevelStrengthTable : TableBase
{

    public Dictionary<int, LevelStrength> allTableDic = new Dictionary<int, LevelStrength>();

    /// <summary>
    /// Splits a slash-separated field into ints, e.g. " 5/2/100 " gives [5, 2, 100]; a part that is
    /// not a number makes int.Parse throw.
    /// </summary>
    private int[] ToIntArray(string s)
    {
        string[] ss = s.Trim().Split('/');
        int[] fs = new int[ss.Length];
        for (int i = 0; i < ss.Length; i++)
        {
            fs[i] = int.Parse(ss[i]);
        }
        return fs;
    }

    /// <summary>
    /// The difficulty is a zero-based index into the row's fields, so column 1 is difficulty 0; an
    /// unknown map id or an out-of-range difficulty returns null.
    /// </summary>
    public LevelStrengthData GetMonsterStreng(int mapId, int difficult)
    {
        if (allTableDic.ContainsKey(mapId) && difficult >=0 && difficult< allTableDic[mapId].strengthList.Count)
        {
            return allTableDic[mapId].strengthList[difficult];
        }
        return null;
    }

    public override void LoadTable()
    {
        tableName = "WaveConfig_MonsterLevel";

        string path = Const.TextTableConfigPath + tableName;
        TextAsset tableText = (TextAsset)Resources.Load(path, typeof(TextAsset));

        string tableStr = tableText.text;

        //md5 error detect
        UserDataUpdater.instance.JumpTableMD5Error(tableName, tableStr);

        using (StringReader reader = new StringReader(tableStr))
        {
            string line = null;

            while ((line = reader.ReadLine()) != null)
            {
                // Only lines starting with "//" are skipped; any other line, an empty one
                // included, is parsed as data.
                if (line.StartsWith("//"))
                    continue;

                LevelStrength table = new LevelStrength();
                try
                {
                    string[] vals = line.Split(new string[] { "\t" },System.StringSplitOptions.None);

                    table.levelId = int.Parse(vals[0]);
                    for (int i = 1; i < vals.Length; i++)
                    {
                        LevelStrengthData data = new LevelStrengthData();
                        int[] dataNums = ToIntArray(vals[i]);

                        // Only the first three numbers are read; a field with fewer than three
                        // throws, and the row is dropped.
                        data.monsterLevel = dataNums[0];
                        data.monsterStar = dataNums[1];
                        data.bombStrength = dataNums[2];
                        table.strengthList.Add(data);
                    }

                    // A repeated level id makes Add throw, so the later row is logged and skipped.
                    allTableDic.Add(table.levelId, table);
                }
                catch
                {
                    OutLog.Instance.LogError(tableName + " has exception Id" + table.levelId);
                }

            }
        }
    }
}
