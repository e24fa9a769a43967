/// <summary>
/// The player's result on one level in one mode: stars, best score and share state.
/// </summary>
public class PlayerLevelData
{
    public int levelID;
    public LevelModelType levelModel;
    public int star;
    public int score;
    public int shareState;
}
