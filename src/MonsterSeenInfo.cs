/// <summary>
/// A monster the player has met; viewState 0 until it is looked at in the monster book.
/// </summary>
public class MonsterSeenInfo
{
    public int monsterID;
    public int viewState;
}
