/// <summary>
/// The allies the player has collected, as saved in the CollectedMonster table.
/// </summary>
public class CollectedAllyManager
{
    public static bool IsAllyCollectedByAllyId(int allyId)
    {
        bool collected = false;
        TempleData.Instance.UseDB(false, () => collected = DataBaseManager.instance.GetCollectedAllyDic().ContainsKey(allyId));
        return collected;
    }

    public static void SaveCollectedAlly(DBCollectedAllyData data)
    {
        TempleData.Instance.UseDB(false, () => DataBaseManager.instance.SaveCollectedAlly(data));
    }
}
