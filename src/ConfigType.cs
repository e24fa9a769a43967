/// <summary>
/// The tables that Configurations loads and hands out.
/// </summary>
public enum ConfigType
{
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
    LevelUpAllyTable,
    LuckyDrawCostTable,
    LuckyDrawTable,
    MonsterTable,
    NotificationContentTable,
    PotionTable,
    StoreItemListTable,
    Symbols,
}
