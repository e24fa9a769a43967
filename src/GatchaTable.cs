using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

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
        TextAsset asset = Resources.Load(Const.TextTableConfigPath + this.tableName, typeof(TextAsset)) as TextAsset;
        UserDataUpdater.instance.JumpTableMD5Error(this.tableName, asset.text);
        using (StringReader reader = new StringReader(asset.text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                    continue;
                GatchaTemplate item = new GatchaTemplate();
                try
                {
                    string[] vals = line.Split(new string[] { "\t" }, StringSplitOptions.None);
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
                }
                catch
                {
                    OutLog.Instance.LogError(this.tableName + " has exception Id" + item.gatchaID);
                }
            }
        }
    }
}
