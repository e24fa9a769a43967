// Stand-in for the Google Play OBB downloader plug-in (APK expansion files): the external storage is the
// persistent data folder, the expansion files sit in its "obb" folder, and FetchOBB only logs the
// download screen it would open.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid() { return Application.platform == RuntimePlatform.Android; }

    /// <summary>The folder of the expansion files, or null off Android (no external storage).</summary>
    public static string GetExpansionFilePath()
    {
        return RunningOnAndroid() ? Path.Combine(Application.persistentDataPath, "obb") : null;
    }

    public static string GetMainOBBPath(string expansionFilePath) { return Find(expansionFilePath, "main"); }
    public static string GetPatchOBBPath(string expansionFilePath) { return Find(expansionFilePath, "patch"); }

    /// <summary>The main.*.obb or patch.*.obb file in the folder, or null when there is none.</summary>
    static string Find(string folder, string kind)
    {
        if (!Directory.Exists(folder)) return null;
        string[] files = Directory.GetFiles(folder, kind + ".*.obb");
        return files.Length > 0 ? files[0] : null;
    }

    public static void FetchOBB() { Debug.Log("[GooglePlayDownloader] FetchOBB: the expansion file download screen opens"); }
}
