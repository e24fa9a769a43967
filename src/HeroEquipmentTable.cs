using System.Collections.Generic;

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
        DBHeroEquipmentData item = null;
        ReadRows(vals =>
        {
            item = new DBHeroEquipmentData();
            item.id = int.Parse(vals[0]);
            item.level = int.Parse(vals[1]);
            item.star = int.Parse(vals[2]);
            allTableDic.Add(item.id, item);
        }, line => " has exception Id" + item.id);
    }
}
