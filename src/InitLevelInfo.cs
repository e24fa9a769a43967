/// <summary>
/// Static level selection state; LevelModeToInt lowers enum values above 1 by 2 and raises 0 or 1
/// by 3, e.g. 2 gives 0 and 1 gives 4.
/// </summary>
public class InitLevelInfo
{
	public InitLevelInfo ()
	{
	}

	public static int levelID = 1;
	public static LevelModelType levelModel = LevelModelType.NormalMode0;

	public static int LevelModeToInt (LevelModelType mode)
	{
		int p = (int)mode;
		if (p > 1)
			p -= 2;
		else
			p += 3;
		
		
		return p;
	}

	public static bool IsSpecialMode ()
	{
		return levelModel == LevelModelType.AllyMode || levelModel == LevelModelType.HeroMode;
	}
}
