using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene with its own persistent data folder.</summary>
public abstract class Scene : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected Scene()
    {
        Application.persistentDataPath = dataDir;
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
