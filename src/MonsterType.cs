/// <summary>
/// How a monster counts in the monster book: an ordinary creep, one never shown there, or one
/// that can also be an ally tower.
/// </summary>
public enum MonsterType
{
    Creep,
    CannotBeSeen,
    TowerMonster,
}
