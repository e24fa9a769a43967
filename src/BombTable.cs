using System.Collections.Generic;

/// <summary>
/// Bombs by id (columns: id, costGem, then the pray time in seconds for 1 to 5 friends). The
/// owned counts are the player's, saved in playerBombTable.
/// </summary>
public class BombTable : TableBase
{
    private Dictionary<int, Bomb> allTableDic = new Dictionary<int, Bomb>();

    public override void LoadTable()
    {
        tableName = "BombTable";
        ReadRows(vals =>
        {
            Bomb bomb = new Bomb();
            bomb.bombID = int.Parse(vals[0]);
            bomb.costGem = int.Parse(vals[1]);
            for (int i = 2; i < vals.Length; i++)
            {
                bomb.time_list.Add(int.Parse(vals[i]));
            }
            allTableDic.Add(bomb.bombID, bomb);
        });
    }

    /// <summary>Null for an id not in the table.</summary>
    public Bomb GetBombByID(int bombID)
    {
        Bomb bomb;
        allTableDic.TryGetValue(bombID, out bomb);
        return bomb;
    }

    public Dictionary<int, Bomb> GetAllBombs()
    {
        return allTableDic;
    }

    public void AddBomb(int bombID, int num, bool needOpenDB)
    {
        SaveBomb(bombID, GetBombByID(bombID).own + num, needOpenDB);
    }

    /// <summary>
    /// Sets the owned count and saves it; needOpenDB as in PotionTable.SavePotion.
    /// </summary>
    public void SaveBomb(int bombID, int num, bool needOpenDB)
    {
        GetBombByID(bombID).own = num;
        TempleData.Instance.UseDB(needOpenDB, () => DataBaseManager.instance.SaveBombData(bombID, num));
    }
}
