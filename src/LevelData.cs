/// <summary>
/// Stars and best score of a level in one mode.
/// </summary>
public class LevelData
{
    public int star;
    public int score;

    public LevelData(int star, int score)
    {
        this.star = star;
        this.score = score;
    }
}
