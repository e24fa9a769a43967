using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CardTable : TableBase
{
    private Dictionary<int, Card> allTableDic = new Dictionary<int, Card>();

    /// <summary>
    /// Returns null for an unknown card id.
    /// </summary>
    public Card GetCardByTableID(int cardId)
    {
        Card card;
        allTableDic.TryGetValue(cardId, out card);
        return card;
    }

    /// <summary>
    /// Row layout: id, name, type, attack, speed, hp, sprite, atlas, model id, animation, effect time.
    /// </summary>
    public override void LoadTable()
    {
        this.tableName = "CardTable";
        TextAsset asset = Resources.Load(Const.TextTableConfigPath + this.tableName, typeof(TextAsset)) as TextAsset;
        UserDataUpdater.instance.JumpTableMD5Error(this.tableName, asset.text);
        using (StringReader reader = new StringReader(asset.text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                    continue;
                Card item = new Card();
                try
                {
                    string[] vals = line.Split(new string[] { "\t" }, StringSplitOptions.None);
                    item.cardId = int.Parse(vals[0]);
                    item.cardName = vals[1];
                    item.cardType = int.Parse(vals[2]);
                    item.attack = int.Parse(vals[3]);
                    item.speed = int.Parse(vals[4]);
                    item.hp = int.Parse(vals[5]);
                    item.srpiteName = vals[6];
                    item.atlasName = vals[7];
                    item.modelID = int.Parse(vals[8]);
                    item.animationName = vals[9];
                    item.animationEfectTime = float.Parse(vals[10], System.Globalization.CultureInfo.InvariantCulture);
                    allTableDic.Add(item.cardId, item);
                }
                catch
                {
                    OutLog.Instance.LogError(this.tableName + " has exception Id" + item.cardId);
                }
            }
        }
    }
}
