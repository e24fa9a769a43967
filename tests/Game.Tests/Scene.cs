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
        Engine.Reset();
    }

    /// <summary>What the host's "start" does: a scene root holding the script, its fields wired.</summary>
    protected static T Start<T>() where T : MonoBehaviour { return Engine.StartRoot(typeof(T)).GetComponent<T>(); }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }
}
