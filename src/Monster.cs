/// <summary>
/// A monster: name, picture, kind, and how many cards of it the player has collected.
/// </summary>
public class Monster
{
    public int monsterID;
    public string name;
    public string atlasName;
    public string spriteName;
    public MonsterType monsterType;
    public int collectNum;
}
