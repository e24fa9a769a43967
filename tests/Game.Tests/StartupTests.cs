using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Start-up: Logo to the first level, the version check, and the other scenes' starts.</summary>
public class StartupTests : Scene
{
    public StartupTests()
    {
        Application.temporaryCachePath = Application.streamingAssetsPath = Directory.CreateDirectory(dataDir).FullName;
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    /// <summary>What the scene writes on the console while it runs.</summary>
    static string Console(Action run)
    {
        TextWriter was = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        try { run(); } finally { System.Console.SetOut(was); }
        return log.ToString();
    }

    static T StartPrefab<T>(string path) where T : Component
    {
        return ((GameObject)Object.Instantiate(Resources.Load(path))).GetComponent<T>();
    }

    [Fact]
    public void SignatureErrorSceneSwitchesToItsNextSceneAfterItsDelay()
    {
        UserDataUpdater.instance.JumpToSigErrorScene("test");
        Engine.Frame();
        Assert.Equal(UserDataUpdater.SigErrorSceneName, Application.loadedLevelName);

        Assert.Contains("[SigCheckError]", Console(() => { StartPrefab<SceneSwitchFunction>("Profabs/SigError/SigError"); Engine.Frame(); }));
        Engine.Run(2.5f);
        Assert.Equal(UserDataUpdater.SigErrorSceneName, Application.loadedLevelName);
        Engine.Run(1f);
        Assert.Equal("Logo", Application.loadedLevelName);
    }

    [Fact]
    public void AssetBundleVersionListIsWrittenAndReadBackOnce()
    {
        LoadAssetBundle loader = LoadAssetBundle.Instance;
        loader.assetBundleAndVersionDic.Add("ui_Android.assetbundle", new[] { "ui_Android.assetbundle", "3", "dropped" });
        var errors = new List<string>();
        loader.StartCoroutine(loader.UpdateAssetBundleAndVersionDic(() => errors.Add("write")));
        Engine.Run(0.6f);

        loader.assetBundleAndVersionDic.Clear();
        bool complete = false;
        loader.StartCoroutine(loader.InitAssetBundleAndVersionDic((o, s) => errors.Add(s), () => errors.Add("read"), () => complete = true));
        Engine.Frame();
        Assert.True(complete);
        Assert.Empty(errors);
        Assert.Equal(new[] { "ui_Android.assetbundle", "3" }, loader.assetBundleAndVersionDic["ui_Android.assetbundle"]);

        // Read again: the rows are already there, so the read fails.
        loader.StartCoroutine(loader.InitAssetBundleAndVersionDic((o, s) => errors.Add(s), () => errors.Add("read"), null));
        Engine.Frame();
        Assert.StartsWith("InitAssetBundleAndVersionDic--ex:", errors[0]);
        Assert.Equal("read", errors[1]);

        File.Delete(Path.Combine(dataDir, "AssetBundleAndVersion.txt"));
        loader.StartCoroutine(loader.InitAssetBundleAndVersionDic((o, s) => errors.Add(s ?? "no list"), null, null));
        Engine.Frame();
        Assert.Equal("no list", errors[2]);
    }

    [Fact]
    public void BundlesLoadFromTheCacheListAndFromStreamingAssets()
    {
        string bundle = Path.Combine(dataDir, "CutSceneAtlas_Android.assetbundle");
        File.WriteAllText(bundle, "bundle");
        LoadAssetBundle loader = LoadAssetBundle.Instance;
        loader.assetBundleAndVersionDic.Add("CutSceneAtlas_Android.assetbundle", new[] { "file://" + bundle, "1" });
        var loaded = new List<AssetBundle>();
        var progress = new List<float>();

        loader.LoadAssetBundleAsyncFromCache("CutSceneAtlas", loaded.Add, progress.Add);
        loader.LoadAssetBundleAsyncFromStreamingAssets("CutSceneAtlas", loaded.Add, null);
        loader.LoadAssetBundleAsyncFromStreamingAssets("Missing", loaded.Add, null);
        Engine.Run(0.2f);

        Assert.Equal(new[] { "CutSceneAtlas_Android.assetbundle", "CutSceneAtlas_Android.assetbundle" }, new[] { loaded[0].name, loaded[1].name });
        Assert.Null(loaded[2]);
        Assert.Equal(new[] { 0f, 0.99f, 0.99f, 1f }, progress);
        Assert.Equal("CutSceneAtlas", loaded[0].Load("CutSceneAtlas", typeof(UIAtlas)).name);
    }

    [Theory]
    [InlineData(RuntimePlatform.LinuxPlayer, false, "only on Android")]
    [InlineData(RuntimePlatform.Android, true, "Main = ...")]
    [InlineData(RuntimePlatform.Android, false, "FetchOBB")]
    public void ObbIsFetchedOnAndroidWhenTheMainFileIsMissing(RuntimePlatform platform, bool mainFile, string expected)
    {
        Application.platform = platform;
        Directory.CreateDirectory(Path.Combine(dataDir, "obb"));
        if (mainFile) File.WriteAllText(Path.Combine(dataDir, "obb", "main.1.com.game.obb"), "");

        string log = Console(() => { Start<DownloadObb>(); Engine.Frame(); });
        Assert.Contains(expected, log);
        Assert.Equal(platform == RuntimePlatform.Android && !mainFile, log.Contains("FetchOBB"));
    }

    [Fact]
    public void EnterNetGameEnablesItsLoginPanel()
    {
        PlayerPrefs.SetString("playerNickNmae", "Wukong");
        string log = Console(() => { StartPrefab<EnterNetGame>("Profabs/NetGame/EnterNetGame"); Engine.Frame(); });
        Assert.Contains("playerNickNmae:Wukong", log);
        Assert.True(Object.FindObjectOfType<LoginPanel>().isEnabled);
    }
}
