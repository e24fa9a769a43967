// Stand-in for the Unity engine: Application (paths, levels, platform), Time, Debug, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    /// <summary>Paths (settable by the host; by default the src folder and folders under the working folder), levels, platform.</summary>
    public static class Application
    {
        static string data, persistent, cache, streaming;
        public static string dataPath { get { return data ?? (data = FindSrc()); } set { data = value; } }
        public static string streamingAssetsPath { get { return streaming ?? Path.Combine(dataPath, "StreamingAssets"); } set { streaming = value; } }
        public static string persistentDataPath { get { return Folder(persistent ?? Path.Combine(Directory.GetCurrentDirectory(), "PersistentData")); } set { persistent = value; } }
        public static string temporaryCachePath { get { return Folder(cache ?? Path.Combine(Directory.GetCurrentDirectory(), "TemporaryCache")); } set { cache = value; } }
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int loadedLevel;
        public static string loadedLevelName = "";
        public static string lastOpenedURL;

        static string Folder(string path) { Directory.CreateDirectory(path); return path; }
        static string FindSrc()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return Path.Combine(d.FullName, "src");
            return Path.Combine(Directory.GetCurrentDirectory(), "src");
        }

        /// <summary>Switches level at the end of the frame: drops every object not kept by DontDestroyOnLoad.</summary>
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        /// <summary>
        /// Unlike Unity, where the operation reports progress while the scene loads, the one
        /// returned here is done at once, though the level itself only switches at the end of the
        /// frame.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name) { Engine.LoadLevel(name); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(int index) { Engine.LoadLevel(index); return new AsyncOperation(); }
        public static void OpenURL(string url) { lastOpenedURL = url; Console.WriteLine("[Application] OpenURL " + url); }
        /// <summary>
        /// Only prints a line; Unity's Quit ends the player, while this one lets the program run
        /// on.
        /// </summary>
        public static void Quit() { Console.WriteLine("[Application] Quit"); }
    }

    /// <summary>Loading progress; the stand-in loads at once.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    /// <summary>Game time: advances by a fixed step a frame.</summary>
    public static class Time
    {
        public static float time;
        public static int frameCount;
        /// <summary>
        /// A fixed step every frame, where Unity measures the real time the last frame took.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameStep; } }
    }

    /// <summary>Logging to the console.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
        public static void Break() { }
    }

    /// <summary>Player preferences, kept in one JSON file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values()
        {
            if (values == null || loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                values = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, JsonElement>();
            }
            return values;
        }
        /// <summary>
        /// Each set writes the whole file at once; Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, object value) { Values()[key] = JsonSerializer.SerializeToElement(value); Save(); }
        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue; }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values())); }
    }
}
