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
        Add(ConfigType.MonsterTable, new MonsterTable());
        Add(ConfigType.AllyTowerTable, new AllyTowerTable());
        Add(ConfigType.PotionTable, new PotionTable());
        Add(ConfigType.BombTable, new BombTable());
        Add(ConfigType.EnergyTable, new EnergyTable());
        Add(ConfigType.DailyReward, new DailyRewardTable());
        Add(ConfigType.LevelConfig, new LevelConfigTable());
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
