/// <summary>
/// One hero of the hero table with its icon.
/// </summary>
public class HeroBase
{
    public int heroID;
    public string heroName;
    public string atlasName;
    public string spriteName;

    public string GetAtlasName()
    {
        return atlasName;
    }

    public string GetSpriteName()
    {
        return spriteName;
    }
}
