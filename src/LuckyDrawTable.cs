using System.Collections.Generic;

/// <summary>
/// The key draw's rewards, each in the pool of one key (costID) with a weight. The must-have row of
/// a key is the reward that ten draws always hold; a weight of 0 keeps a row out of random draws.
/// </summary>
public class LuckyDrawTable : TableBase
{
    private Dictionary<int, LuckyDrawInfo> allTableDic = new Dictionary<int, LuckyDrawInfo>();

    /// <summary>
    /// A copy of the row, or null for an unknown id.
    /// </summary>
    public LuckyDrawInfo GetClone(int id)
    {
        LuckyDrawInfo info;
        if (allTableDic.TryGetValue(id, out info))
            return info.Clone();
        return null;
    }

    /// <summary>
    /// One row id of the key's pool, each row as likely as its weight; 0 when the pool is empty.
    /// </summary>
    public int GetRandomID(int costID)
    {
        int totalWeight = 0;
        foreach (LuckyDrawInfo info in allTableDic.Values)
        {
            if (info.costID == costID)
                totalWeight += info.weight;
        }
        int roll = UnityEngine.Random.Range(0, totalWeight);
        foreach (LuckyDrawInfo info in allTableDic.Values)
        {
            if (info.costID != costID)
                continue;
            if (roll < info.weight)
                return info.id;
            roll -= info.weight;
        }
        return 0;
    }

    /// <summary>
    /// Ten row ids: nine drawn at random and the key's must-have one at a random place.
    /// </summary>
    public List<int> GetRandomID10(int costID)
    {
        List<int> ids = new List<int>();
        for (int i = 0; i < 9; i++)
        {
            ids.Add(GetRandomID(costID));
        }
        ids.Insert(UnityEngine.Random.Range(0, 10), GetMustHaveID(costID));
        return ids;
    }

    /// <summary>
    /// The key's must-have row id, 0 when it has none.
    /// </summary>
    public int GetMustHaveID(int costID)
    {
        foreach (LuckyDrawInfo info in allTableDic.Values)
        {
            if (info.costID == costID && info.mustHave)
                return info.id;
        }
        return 0;
    }

    /// <summary>
    /// Row layout: id, key id, weight, must-have (1 or 0), item type, item id, quantity, rarity,
    /// name, atlas, sprite, description.
    /// </summary>
    public override void LoadTable()
    {
        this.tableName = "LuckyDrawTable";
        LuckyDrawInfo item = null;
        ReadRows(vals =>
        {
            item = new LuckyDrawInfo();
            item.id = int.Parse(vals[0]);
            item.costID = int.Parse(vals[1]);
            item.weight = int.Parse(vals[2]);
            item.mustHave = vals[3] == "1";
            item.itemType = vals[4];
            item.itemID = int.Parse(vals[5]);
            item.itemQty = int.Parse(vals[6]);
            item.rarity = int.Parse(vals[7]);
            item.name = vals[8];
            item.atlasName = vals[9];
            item.spriteName = vals[10];
            item.description = vals[11];
            allTableDic.Add(item.id, item);
        }, line => " has exception Id" + item.id);
    }
}
