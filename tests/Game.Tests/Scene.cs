using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh: an empty scene, its own persistent data folder, no singletons.</summary>
public abstract class Scene : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
    readonly System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;

    protected Scene()
    {
        Application.persistentDataPath = dataDir;
        Restart();
    }

    /// <summary>What quitting and starting the game again drops: every singleton and cached table.</summary>
    protected internal static void Restart()
    {
        if (DataBaseManager.IsDBOpened) DataBaseManager.instance.CloseDB();
        DataBaseManager.ToNULL();
        FacebookManager.ToNULL();
        foreach (Type t in new[] { typeof(TempleData), typeof(Configurations), typeof(EnergyManager), typeof(TrainingManager), typeof(UserDataUpdater) })
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (f.FieldType == t) f.SetValue(null, null);
        LevelConfigTable.unlockLevelsList.Clear();
        LevelConfigTable.hasUnlockedSection = 0;
        GoogleIAB.PayForTests(false);
        Application.systemLanguage = SystemLanguage.English;
        Localization.language = "English";
        foreach (string cache in new[] { "skusCache", "purchasesCache" })
            ((System.Collections.IList)typeof(StoreBuyGems).GetField(cache, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        Engine.Reset();
    }

    /// <summary>The game server stand-in on a free port of this machine.</summary>
    protected static GameServer StartGameServer(out int port)
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var server = new GameServer(port);
        server.Start();
        return server;
    }

    /// <summary>A table the game has loaded, by its type.</summary>
    protected static T Table<T>(ConfigType type) where T : class { return Configurations.Instance.GetTabelByTabelType(type) as T; }

    /// <summary>What the game writes on the console while run runs.</summary>
    protected static string Console(Action run)
    {
        TextWriter was = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        try { run(); } finally { System.Console.SetOut(was); }
        return log.ToString();
    }

    /// <summary>An instantiated prefab under src/Resources, by the script its root holds.</summary>
    protected static T StartPrefab<T>(string path) where T : Component
    {
        return ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(path))).GetComponent<T>();
    }

    /// <summary>What the host's "start" does: a scene root holding the script, its fields wired.</summary>
    protected static T Start<T>() where T : MonoBehaviour { return Engine.StartRoot(typeof(T)).GetComponent<T>(); }

    public void Dispose()
    {
        Engine.Reset();
        System.Globalization.CultureInfo.CurrentCulture = culture;
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }
}
