using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CardAndAbilityTable : TableBase
{
    private List<CardAndAbility> allTableList = new List<CardAndAbility>();

    /// <summary>
    /// The card's abilities in table order; empty for a card with none.
    /// </summary>
    public List<CardAndAbility> GetAllAbilityByCardID(int cardID)
    {
        return allTableList.FindAll(caa => caa.cardID == cardID);
    }

    /// <summary>
    /// Row layout: card id, ability id, level.
    /// </summary>
    public override void LoadTable()
    {
        this.tableName = "CardAndAbilityTable";
        TextAsset asset = Resources.Load(Const.TextTableConfigPath + this.tableName, typeof(TextAsset)) as TextAsset;
        UserDataUpdater.instance.JumpTableMD5Error(this.tableName, asset.text);
        using (StringReader reader = new StringReader(asset.text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                    continue;
                try
                {
                    string[] vals = line.Split(new string[] { "\t" }, StringSplitOptions.None);
                    CardAndAbility item = new CardAndAbility();
                    item.cardID = int.Parse(vals[0]);
                    item.abilityID = int.Parse(vals[1]);
                    item.level = int.Parse(vals[2]);
                    allTableList.Add(item);
                }
                catch
                {
                    OutLog.Instance.LogError(this.tableName + " has exception at line " + line);
                }
            }
        }
    }
}
