/// <summary>
/// The game's version, from [Game] Version in Configuration.txt.
/// </summary>
public class GameVersionManager
{
    private static GameVersionManager instance;
    public static GameVersionManager Instance
    {
        get
        {
            if (instance == null)
                instance = new GameVersionManager();
            return instance;
        }
    }

    public string gameVersion = string.Empty;

    public void InitGameVersion(string version)
    {
        gameVersion = version;
    }
}
