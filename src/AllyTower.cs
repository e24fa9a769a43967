/// <summary>
/// An ally tower: the monster it is made of and its rarity (1 common to 3 rare).
/// </summary>
public class AllyTower
{
    public int towerID;
    public int monsterID;
    public int Rarity;
}
