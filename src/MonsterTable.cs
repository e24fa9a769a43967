using System;
using System.Collections.Generic;

/// <summary>
/// Monsters by id (columns: id, name, atlasName, spriteName, monsterType).
/// </summary>
public class MonsterTable : TableBase
{
    private Dictionary<int, Monster> allTableDic = new Dictionary<int, Monster>();

    public override void LoadTable()
    {
        tableName = "MonsterTable";
        ReadRows(vals =>
        {
            Monster monster = new Monster();
            monster.monsterID = int.Parse(vals[0]);
            monster.name = vals[1];
            monster.atlasName = vals[2];
            monster.spriteName = vals[3];
            monster.monsterType = (MonsterType)Enum.Parse(typeof(MonsterType), vals[4]);
            allTableDic.Add(monster.monsterID, monster);
        });
    }

    /// <summary>Null for an id not in the table.</summary>
    public Monster GetMonsterByid(int monsterID)
    {
        Monster monster;
        allTableDic.TryGetValue(monsterID, out monster);
        return monster;
    }
}
