using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class HeroTable : TableBase
{
    private Dictionary<int, HeroBase> allTableDic = new Dictionary<int, HeroBase>();

    /// <summary>
    /// Returns null for an unknown hero id.
    /// </summary>
    public HeroBase GetHeroBaseByHeroID(int heroID)
    {
        HeroBase hero;
        allTableDic.TryGetValue(heroID, out hero);
        return hero;
    }

    /// <summary>
    /// Row layout: hero id, name, atlas, sprite. The sprite cell ends in one character more than the
    /// icon's sprite name (callers drop it).
    /// </summary>
    public override void LoadTable()
    {
        this.tableName = "HeroTable";
        TextAsset asset = Resources.Load(Const.TextTableConfigPath + this.tableName, typeof(TextAsset)) as TextAsset;
        UserDataUpdater.instance.JumpTableMD5Error(this.tableName, asset.text);
        using (StringReader reader = new StringReader(asset.text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                    continue;
                HeroBase item = new HeroBase();
                try
                {
                    string[] vals = line.Split(new string[] { "\t" }, StringSplitOptions.None);
                    item.heroID = int.Parse(vals[0]);
                    item.heroName = vals[1];
                    item.atlasName = vals[2];
                    item.spriteName = vals[3];
                    allTableDic.Add(item.heroID, item);
                }
                catch
                {
                    OutLog.Instance.LogError(this.tableName + " has exception Id" + item.heroID);
                }
            }
        }
    }
}
