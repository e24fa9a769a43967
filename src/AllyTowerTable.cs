using System.Collections.Generic;

/// <summary>
/// Ally towers by id (columns: towerID, monsterID, rarity).
/// </summary>
public class AllyTowerTable : TableBase
{
    private Dictionary<int, AllyTower> allTableDic = new Dictionary<int, AllyTower>();

    public override void LoadTable()
    {
        tableName = "AllyTowerTable";
        ReadRows(vals =>
        {
            AllyTower tower = new AllyTower();
            tower.towerID = int.Parse(vals[0]);
            tower.monsterID = int.Parse(vals[1]);
            tower.Rarity = int.Parse(vals[2]);
            allTableDic.Add(tower.towerID, tower);
        });
    }

    /// <summary>Null for an id not in the table.</summary>
    public AllyTower GetAllyTowerByID(int towerID)
    {
        AllyTower tower;
        allTableDic.TryGetValue(towerID, out tower);
        return tower;
    }

    /// <summary>The tower made of that monster, or null.</summary>
    public AllyTower GetAllyTowerByMonsterID(int monsterID)
    {
        foreach (AllyTower tower in allTableDic.Values)
        {
            if (tower.monsterID == monsterID)
                return tower;
        }
        return null;
    }

    public List<AllyTower> GetTowersByRarity(int rarity)
    {
        List<AllyTower> towers = new List<AllyTower>();
        foreach (AllyTower tower in allTableDic.Values)
        {
            if (tower.Rarity == rarity)
                towers.Add(tower);
        }
        return towers;
    }

    /// <summary>
    /// One tower of the collection at random; onlyNotCollected leaves out the allies the player
    /// has (unless that leaves none). Null for an empty collection.
    /// </summary>
    public AllyTower GetRandomAllyTower(List<AllyTower> towers, bool onlyNotCollected)
    {
        List<AllyTower> pool = towers;
        if (onlyNotCollected)
        {
            pool = towers.FindAll(t => !CollectedAllyManager.IsAllyCollectedByAllyId(t.towerID));
            if (pool.Count == 0)
                pool = towers;
        }
        if (pool.Count == 0)
            return null;
        return pool[UnityEngine.Random.Range(0, pool.Count)];
    }

    /// <summary>The old monkey the tutorial's draw gives, by its tower id.</summary>
    public AllyTower GetOldMonkey(int towerID)
    {
        return GetAllyTowerByID(towerID);
    }
}
