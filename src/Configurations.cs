/*
 * Builds every text table once and keeps them in a dictionary keyed by ConfigType; callers fetch
 * one through GetTabelByTabelType and cast it. The first fetch runs Initiliztion, which loads the
 * tables in a fixed order. Tables passed to Add are loaded through TableBase.LoadTable.
 * SymbolsTable, StoreItemListTable, SkillAndResourceTable and TransformTable are loaded and stored
 * by hand instead. The single instance is created lazily on first access and is never replaced.
 */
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
        // The flag is set before loading starts. A table whose LoadTable calls GetTabelByTabelType
        // therefore gets only the tables already stored, and Initiliztion is not started again. If
        // a load throws partway, the flag stays set, so the types after it are never stored and
        // come back null.
        isInited = true;
        // MonsterTable and AllyTowerTable load first. Any table loaded after them can fetch them
        // while it loads, but a table loaded before them would get null.
        Add(ConfigType.MonsterTable, new MonsterTable());
        Add(ConfigType.AllyTowerTable, new AllyTowerTable());
        Add(ConfigType.HeroEquipmentTable, new HeroEquipmentTable());
        Add(ConfigType.LevelUpAllyTable, new LevelUpAllyTable());
        Add(ConfigType.PotionTable, new PotionTable());
        Add(ConfigType.BombTable, new BombTable());
        Add(ConfigType.EnergyTable, new EnergyTable());
        Add(ConfigType.DailyReward, new DailyRewardTable());
        Add(ConfigType.LevelConfig, new LevelConfigTable());

        SymbolsTable symbolsTable = new SymbolsTable();
        symbolsTable.LoadTable();
        tableDic[ConfigType.Symbols] = symbolsTable;
        StoreItemListTable storeItemListTable = new StoreItemListTable();
        storeItemListTable.LoadTable();
        tableDic[ConfigType.StoreItemListTable] = storeItemListTable;
        SkillAndResourceTable skillAndResourceTable = new SkillAndResourceTable();
        skillAndResourceTable.LoadTable();
        tableDic[ConfigType.SkillAndResourceTable] = skillAndResourceTable;

        Add(ConfigType.DrawKeyTable, new DrawKeyTable());
        Add(ConfigType.LuckyDrawCostTable, new LuckyDrawCostTable());
        Add(ConfigType.LuckyDrawTable, new LuckyDrawTable());
        Add(ConfigType.GatchaTable, new GatchaTable());
        Add(ConfigType.CardTable, new CardTable());
        Add(ConfigType.CardAbilityTable, new CardAbilityTable());
        Add(ConfigType.CardAndAbilityTable, new CardAndAbilityTable());
        Add(ConfigType.HeroTable, new HeroTable());
        Add(ConfigType.NotificationContentTable, new NotificationContentTable());
        Add(ConfigType.LevelUpMonsterTable, new LevelUpMonsterTable());
        Add(ConfigType.LevelStrengthTable, new LevelStrengthTable());
        Add(ConfigType.TipsTable, new TipsTable());
        Add(ConfigType.TempleEnterTable, new TempleEnterTable());
        Add(ConfigType.TempleItemTable, new TempleItemTable());
        Add(ConfigType.UnitVisualListTable, new UnitVisualListTable());
        TransformTable transformTable = new TransformTable();
        transformTable.LoadTable();
        tableDic[ConfigType.TransformTable] = transformTable;
    }

    /// <summary>
    /// LoadTable runs before the table is stored, so a table whose load throws is never put in the
    /// dictionary.
    /// </summary>
    private void Add(ConfigType type, TableBase table)
    {
        table.LoadTable();
        tableDic[type] = table;
    }

    /// <summary>
    /// Returns null for a type with no stored table. The caller casts the result to the concrete
    /// class, e.g. as EnergyTable.
    /// </summary>
    public object GetTabelByTabelType(ConfigType type)
    {
        Initiliztion();
        object table;
        tableDic.TryGetValue(type, out table);
        return table;
    }
}
