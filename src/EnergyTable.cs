using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The kinds of energy by id (column: id). What the player has left is saved in energyTable.
/// </summary>
public class EnergyTable : TableBase
{
    private Dictionary<int, Energy> allTableDic = new Dictionary<int, Energy>();

    public override void LoadTable()
    {
        tableName = "EnergyTable";
        TextAsset asset = Resources.Load(Const.TextTableConfigPath + tableName, typeof(TextAsset)) as TextAsset;
        string text = asset.text;
        UserDataUpdater.instance.JumpTableMD5Error(tableName, text);
        using (StringReader reader = new StringReader(text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                    continue;
                try
                {
                    string[] vals = line.Split(new string[] { "\t" }, StringSplitOptions.None);
                    Energy energy = new Energy();
                    energy.timestamp = string.Empty;
                    allTableDic.Add(int.Parse(vals[0]), energy);
                }
                catch
                {
                    OutLog.Instance.LogError(tableName + " has exception line " + line);
                }
            }
        }
    }

    /// <summary>Null for an id not in the table.</summary>
    public Energy GetEnergyByID(int energyID)
    {
        Energy energy;
        allTableDic.TryGetValue(energyID, out energy);
        return energy;
    }
}
