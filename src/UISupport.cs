/*
 * Static UI helpers. They load an atlas from Resources under UIAtlas/, pick a shine effect prefab
 * or a rim sprite name by rarity, and format a count of seconds as a two-unit duration string.
 */
using UnityEngine;

public class UISupport {
    private static string shinePath = "Profabs/Shine_VFX/";

	public static UIAtlas GetAtlasByName(string atlasName)
	{
		atlasName = "UIAtlas/" + atlasName;
		// Null when the asset is missing or is not a UIAtlas.
		UIAtlas lAtlast = Resources.Load(atlasName, typeof(UIAtlas)) as UIAtlas;
		return lAtlast;
	}

    public static GameObject GetRarityShinePrefab(int rarity)
    {
        // Only rarities 3, 4 and 5 load a prefab; every other value, including 1, 2 and 6, returns
        // null.
        switch (rarity)
        {
            case 1:
				return null;
            case 2:
				return null;
            case 3:
				return Resources.Load(shinePath + "VFX_Shine_Blue", typeof(GameObject)) as GameObject;
            case 4:
				return Resources.Load(shinePath + "VFX_Shine_Purple", typeof(GameObject)) as GameObject;
            case 5:
				return Resources.Load(shinePath + "VFX_Shine_Red", typeof(GameObject)) as GameObject;
			case 6:
				return null;
            default:
                break;
        }
        return null;
    }

    /// <summary>
    /// Shared static scratch values, overwritten on every GetTimeString call.
    /// </summary>
    static int h;
    static int m;
    static int s;


    static int d;

    public static string GetTimeString(int seconds)
    {
        string tempStr = string.Empty;
        // Under an hour, shows minutes and seconds; if TIMEINTERVAL_MINUTE is 60 and
        // TIMEINTERVAL_HOUR is 3600, 125 gives "02M05s".
        if (seconds < Constant.TIMEINTERVAL_HOUR)
        {
            s = seconds % Constant.TIMEINTERVAL_MINUTE;
            m = (int)(seconds / Constant.TIMEINTERVAL_MINUTE);
            tempStr = string.Format("{0}M{1}s", m.ToString("D2"), s.ToString("D2"));
        }
        else if (seconds < Constant.TIMEINTERVAL_DAY)
        {
            // Converts to whole minutes and then splits them by TIMEINTERVAL_MINUTE again; with
            // the same values, 3700 becomes 61, which gives "01h01M".
            seconds = (int)(seconds / Constant.TIMEINTERVAL_MINUTE);
            m = seconds % Constant.TIMEINTERVAL_MINUTE;
            h = (int)(seconds / Constant.TIMEINTERVAL_MINUTE);
            tempStr = string.Format("{0}h{1}M", h.ToString("D2"), m.ToString("D2"));
        }
        else
        {
            // Converts to whole hours and splits them into days by TIMEINTERVAL_DAYTOHOUR; days
            // are not zero-padded, so with 24 hours a day, 90000 gives "1D01h".
            seconds = (int)(seconds / Constant.TIMEINTERVAL_HOUR);
            h = seconds % Constant.TIMEINTERVAL_DAYTOHOUR;
            d = seconds / Constant.TIMEINTERVAL_DAYTOHOUR;
            tempStr = string.Format("{0}D{1}h", d.ToString(), h.ToString("D2"));
        }
        return tempStr;
    }

	/// <summary>
	/// Any rarity outside 1 to 6 returns string.Empty.
	/// </summary>
	public static string GetSpriteNameByRarity(int rrt) {
		string frameType = string.Empty;
		switch(rrt){
		case 1:
			frameType = "UI_Rim_Grey";
			break;
		case 2:
			frameType = "UI_Rim_Green";
			break;
		case 3:
			frameType = "UI_Rim_Blue";
			break;
		case 4:
			frameType = "UI_Rim_Purple";
			break;
		case 5:
			frameType = "UI_Rim_Red";
			break;
		case 6:
			frameType = "UI_Rim_Gold";
			break;
		default:
			break;
		}
		return frameType;
	}
}
