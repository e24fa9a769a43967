/// <summary>
/// The allies the player has collected. Smallest form for the battle part until the Save data part
/// lands: saving is left to that part's version.
/// </summary>
public class CollectedAllyManager
{
    public static void SaveCollectedAlly(DBCollectedAllyData data)
    {
    }
}
