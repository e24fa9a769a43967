using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Monsters by id (columns: id, name, atlasName, spriteName, monsterType).
/// </summary>
public class MonsterTable : TableBase
{
    private Dictionary<int, Monster> allTableDic = new Dictionary<int, Monster>();

    public override void LoadTable()
    {
        tableName = "MonsterTable";
        TextAsset asset = Resources.Load(Const.TextTableConfigPath + tableName, typeof(TextAsset)) as TextAsset;
        string text = asset.text;
        UserDataUpdater.instance.JumpTableMD5Error(tableName, text);
        using (StringReader reader = new StringReader(text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                    continue;
                try
                {
                    string[] vals = line.Split(new string[] { "\t" }, StringSplitOptions.None);
                    Monster monster = new Monster();
                    monster.monsterID = int.Parse(vals[0]);
                    monster.name = vals[1];
                    monster.atlasName = vals[2];
                    monster.spriteName = vals[3];
                    monster.monsterType = (MonsterType)Enum.Parse(typeof(MonsterType), vals[4]);
                    allTableDic.Add(monster.monsterID, monster);
                }
                catch
                {
                    OutLog.Instance.LogError(tableName + " has exception line " + line);
                }
            }
        }
    }

    /// <summary>Null for an id not in the table.</summary>
    public Monster GetMonsterByid(int monsterID)
    {
        Monster monster;
        allTableDic.TryGetValue(monsterID, out monster);
        return monster;
    }
}
