using System.Collections.Generic;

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
        HeroBase item = null;
        ReadRows(vals =>
        {
            item = new HeroBase();
            item.heroID = int.Parse(vals[0]);
            item.heroName = vals[1];
            item.atlasName = vals[2];
            item.spriteName = vals[3];
            allTableDic.Add(item.heroID, item);
        }, line => " has exception Id" + item.heroID);
    }
}
