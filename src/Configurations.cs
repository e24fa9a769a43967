using System.Collections.Generic;

/// <summary>
/// Loads every text table once and hands them out by type. Tables are objects, because
/// SymbolsTable and StoreItemListTable are not TableBase. A table that others read while
/// loading (MonsterTable, SymbolsTable, AllyTowerTable) is loaded before them.
/// </summary>
public class Configurations
{
    private static Configurations instance;
    public static Configurations Instance
    {
        get
        {
            if (instance == null)
                instance = new Configurations();
            return instance;
        }
    }

    private Dictionary<ConfigType, object> tableDic = new Dictionary<ConfigType, object>();
    private bool isInited = false;

    public void Initiliztion()
    {
        if (isInited)
            return;
        isInited = true;
        Add(ConfigType.AllyTowerTable, new AllyTowerTable());
        Add(ConfigType.HeroEquipmentTable, new HeroEquipmentTable());
        Add(ConfigType.LevelUpAllyTable, new LevelUpAllyTable());
    }

    private void Add(ConfigType type, TableBase table)
    {
        table.LoadTable();
        tableDic[type] = table;
    }

    public object GetTabelByTabelType(ConfigType type)
    {
        Initiliztion();
        object table;
        tableDic.TryGetValue(type, out table);
        return table;
    }
}
