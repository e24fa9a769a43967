/// <summary>
/// Plain record of one collected ally's ids, collected count, level and star; GetClone copies all
/// five int fields into a new, separate instance.
/// </summary>
public class DBCollectedAllyData
{
	public int allyID;
	public int monsterID;

	public int collectedNum;
	public int level;
	public int star;

	public DBCollectedAllyData ()
	{
	}

	public DBCollectedAllyData GetClone ()
	{
		DBCollectedAllyData clone =  new DBCollectedAllyData ();
		clone.allyID = allyID;
		clone.monsterID = monsterID;
		clone.collectedNum = collectedNum;
		clone.level = level;
		clone.star = star;
		return clone;
	}
	
}
