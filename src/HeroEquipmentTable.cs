using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The heroes' equipment (201 to 204, one per hero) with its level and star; the star picks the
/// hero's visual.
/// </summary>
public class HeroEquipmentTable : TableBase
{
    public Dictionary<int, DBHeroEquipmentData> allTableDic = new Dictionary<int, DBHeroEquipmentData>();

    /// <summary>
    /// Row layout: equipment id, level, star.
    /// </summary>
    public override void LoadTable()
    {
        this.tableName = "HeroEquipmentTable";
        TextAsset asset = Resources.Load(Const.TextTableConfigPath + this.tableName, typeof(TextAsset)) as TextAsset;
        UserDataUpdater.instance.JumpTableMD5Error(this.tableName, asset.text);
        using (StringReader reader = new StringReader(asset.text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                    continue;
                DBHeroEquipmentData item = new DBHeroEquipmentData();
                try
                {
                    string[] vals = line.Split(new string[] { "\t" }, StringSplitOptions.None);
                    item.id = int.Parse(vals[0]);
                    item.level = int.Parse(vals[1]);
                    item.star = int.Parse(vals[2]);
                    allTableDic.Add(item.id, item);
                }
                catch
                {
                    OutLog.Instance.LogError(this.tableName + " has exception Id" + item.id);
                }
            }
        }
    }
}
