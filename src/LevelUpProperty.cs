/// <summary>
/// One upgradable property of an ally or monster: its base value and growth per level, the growth
/// scaled by a curve of the star count.
/// </summary>
public class LevelUpProperty
{
    /// <summary>The property names the level-up tables use.</summary>
    public enum PropertyType
    {
        HP,
        Attack,
        AttackSpeed,
        Range,
    }

    public string name;
    public PropertyType type;
    public float basicValue;
    public float basicGrow;
    public float grow;
    public float value;
    public float[] growZoomByStar;
}
