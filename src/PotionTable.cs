using System.Collections.Generic;

/// <summary>
/// Potions and keys by id (columns: id, costGem). The owned counts are the player's, saved in
/// playerPotionTable.
/// </summary>
public class PotionTable : TableBase
{
    private Dictionary<int, Potion> allTableDic = new Dictionary<int, Potion>();

    public override void LoadTable()
    {
        tableName = "PotionTable";
        ReadRows(vals =>
        {
            Potion potion = new Potion();
            potion.costGem = int.Parse(vals[1]);
            allTableDic.Add(int.Parse(vals[0]), potion);
        });
    }

    /// <summary>Null for an id not in the table.</summary>
    public Potion GetPotionByID(int potionID)
    {
        Potion potion;
        allTableDic.TryGetValue(potionID, out potion);
        return potion;
    }

    public int GetPotionOwn(int potionID)
    {
        Potion potion = GetPotionByID(potionID);
        return potion == null ? 0 : potion.own;
    }

    public void AddPotion(int potionID, int num, bool needOpenDB = false)
    {
        SavePotion(potionID, GetPotionOwn(potionID) + num, needOpenDB);
    }

    /// <summary>
    /// Sets the owned count and saves it. needOpenDB: open the database for this write and close
    /// it after; otherwise the connection the caller holds open is used (opened here if none is).
    /// </summary>
    public void SavePotion(int potionID, int num, bool needOpenDB)
    {
        GetPotionByID(potionID).own = num;
        TempleData.Instance.UseDB(needOpenDB, () => DataBaseManager.instance.SavePotionData(potionID, num));
    }
}
