using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CardAbilityTable : TableBase
{
    private Dictionary<int, CardAbility> allTableDic = new Dictionary<int, CardAbility>();

    /// <summary>
    /// Returns null for an unknown ability id.
    /// </summary>
    public CardAbility GetCardAbilityByID(int abilityID)
    {
        CardAbility ability;
        allTableDic.TryGetValue(abilityID, out ability);
        return ability;
    }

    /// <summary>
    /// Row layout: id, type, description, sprite, atlas.
    /// </summary>
    public override void LoadTable()
    {
        this.tableName = "CardAbilityTable";
        TextAsset asset = Resources.Load(Const.TextTableConfigPath + this.tableName, typeof(TextAsset)) as TextAsset;
        UserDataUpdater.instance.JumpTableMD5Error(this.tableName, asset.text);
        using (StringReader reader = new StringReader(asset.text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                    continue;
                CardAbility item = new CardAbility();
                try
                {
                    string[] vals = line.Split(new string[] { "\t" }, StringSplitOptions.None);
                    item.abilityID = int.Parse(vals[0]);
                    item.type = int.Parse(vals[1]);
                    item.discreption = vals[2];
                    item.spriteName = vals[3];
                    item.atlasName = vals[4];
                    allTableDic.Add(item.abilityID, item);
                }
                catch
                {
                    OutLog.Instance.LogError(this.tableName + " has exception Id" + item.abilityID);
                }
            }
        }
    }
}
