using UnityEngine;

/// <summary>
/// Names and paths shared by the game: resource folders, prefab names, table names, keys.
/// </summary>
public class Const
{
    public static string SigFieldName = "sig";
    /// <summary>
    /// This folder is joined with a table name for Resources.Load. For example, DailyRewardTable
    /// loads "TextTables/DailyRewardTable".
    /// </summary>
    public static string TextTableConfigPath = "TextTables/";
    public static string StoreItemListTableName = "StoreItemList";

    /// <summary>
    /// Folder paths end in a slash so a prefab name can be appended directly. For example,
    /// StorePath + StoreViewName gives "Profabs/Store/StoreView".
    /// </summary>
    public static string StoreDialogPath = "Profabs/Store/";
    public static string StoreDialogName = "StoreDialog";
    public static string StorePath = "Profabs/Store/";
    public static string StoreViewName = "StoreView";
    public static string MonetizationPath = "Profabs/Monetization/";
    public static string Reward1Name = "Reward1";
    public static string Reward5Name = "Reward5";
    public static string LoadingPath = "Profabs/Loading/";
    public static string LoadingName = "Loading";
    public static string popUplayerCellPath = "Profabs/PopupLayer/";
    public static string LoadingAndMask = "LoadingAndMask";
    public static string AtlasPath = "UIAtlas/";
    public static string TutorialProfabPath = "Profabs/Tutorial/";
    public static string TempleContantsProfabPath = "Profabs/Temple/";
    public static string SelectAllyDlgName = "SelectAllyDlg";
    public static string FriendProfabsPath = "Profabs/Friends/";
    public static string FriendListProfabName = "FriendList";

    public static string PlayerName = "PlayerName";
    public static string PlayerAvatar = "PlayerAvatar";
    public static string playerMessage = "PlayerMessage";

    public static string wwwPrefix = "file://";
    /// <summary>The streaming assets folder as a WWW URL, ending in a slash.</summary>
    public static string streamingAssetsPath
    {
        get { return wwwPrefix + Application.streamingAssetsPath + "/"; }
    }
}
