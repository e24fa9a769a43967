/// <summary>
/// The tables that Configurations loads and hands out.
/// </summary>
public enum ConfigType
{
    /// <summary>
    /// Configurations keys its table dictionary by these values, and callers pass one to
    /// GetTabelByTabelType.
    /// </summary>
    AllyTowerTable,
    BombTable,
    CardAbilityTable,
    CardAndAbilityTable,
    CardTable,
    DailyReward,
    DrawKeyTable,
    EnergyTable,
    GatchaTable,
    HeroEquipmentTable,
    HeroTable,
    LevelConfig,
    LevelStrengthTable,
    LevelUpAllyTable,
    LevelUpMonsterTable,
    LuckyDrawCostTable,
    LuckyDrawTable,
    MonsterTable,
    NotificationContentTable,
    PotionTable,
    SkillAndResourceTable,
    StoreItemListTable,
    /// <summary>
    /// Symbols maps to a SymbolsTable, which Configurations loads and stores directly rather than
    /// through Add.
    /// </summary>
    Symbols,
    TempleEnterTable,
    TempleItemTable,
    TipsTable,
    TransformTable,
    UnitVisualListTable,
}
