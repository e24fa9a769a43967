using System.Collections.Generic;

public class GatchaTable : TableBase
{
    private List<GatchaTemplate> allTableList = new List<GatchaTemplate>();
    private int totalWeight = 0;

    /// <summary>
    /// One reward, each row as likely as its weight.
    /// </summary>
    public GatchaTemplate RandomGetGatcha()
    {
        int roll = UnityEngine.Random.Range(0, totalWeight);
        foreach (GatchaTemplate gatcha in allTableList)
        {
            if (roll < gatcha.weight)
                return gatcha;
            roll -= gatcha.weight;
        }
        return null;
    }

    /// <summary>
    /// Row layout: id, weight, item type, item id, quantity, name, atlas, sprite.
    /// </summary>
    public override void LoadTable()
    {
        this.tableName = "GatchaTable";
        GatchaTemplate item = null;
        ReadRows(vals =>
        {
            item = new GatchaTemplate();
            item.gatchaID = int.Parse(vals[0]);
            item.weight = int.Parse(vals[1]);
            item.itemType = vals[2];
            item.itemID = int.Parse(vals[3]);
            item.itemQty = int.Parse(vals[4]);
            item.name = vals[5];
            item.atlasName = vals[6];
            item.spriteName = vals[7];
            allTableList.Add(item);
            totalWeight += item.weight;
        }, line => " has exception Id" + item.gatchaID);
    }
}
