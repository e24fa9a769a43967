/*
 * Drives the game's start-up scenes through Engine and checks the level loaded, the static server
 * settings and what was written on the console. Each test starts from the Scene base's fresh
 * state. The constructor points the temporary cache and streaming-assets paths at the test's own
 * data folder, so the Configuration.txt that WriteConfiguration writes there is the one Logo
 * reads, and there is none unless a test writes it. Tests that need the network start a GameServer
 * on a free loopback port and stop it in finally. Time moves only through Engine.Run and
 * Engine.Frame, so every assertion depends on how many seconds have passed.
 */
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
        // Both paths share one folder, created here because the base only sets the persistent
        // path; CreateDirectory returns the folder as is when it already exists.
        Application.temporaryCachePath = Application.streamingAssetsPath = Directory.CreateDirectory(dataDir).FullName;
        // The Linux player is the default, and the OBB theory overrides it case by case to reach
        // the Android branch.
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    /// <summary>The shipped Configuration.txt with one line changed (a null line is dropped).</summary>
    void WriteConfiguration(string line, string replacement)
    {
        // Reads the shipped file from the real data path and writes the edited copy into dataDir,
        // where the streaming path now points.
        string text = File.ReadAllText(Path.Combine(Application.dataPath, "StreamingAssets", "Configuration.txt"));
        // The match includes the trailing newline, so a line that is absent or written differently
        // leaves the text unchanged; a null replacement removes the line together with its
        // newline, as when mLogType is dropped.
        File.WriteAllText(Path.Combine(dataDir, "Configuration.txt"), text.Replace(line + "\n", replacement == null ? "" : replacement + "\n"));
    }

    /// <summary>Logo's start-up, with what it wrote on the console.</summary>
    static string RunLogo()
    {
        // Logo must still be on level 0 after 5.4 seconds, and callers check for level 1 after 5.9
        // seconds in all; Console captures output only while the lambda runs.
        return Console(() => { Start<Logo>(); Engine.Run(5.4f); Assert.Equal(0, Application.loadedLevel); Engine.Run(0.5f); });
    }

    /// <summary>
    /// Each cooperator id gets its own center and IAP config URLs, and only ids 2 and 5 switch on
    /// their extra start-up effects.
    /// </summary>
    [Theory]
    [InlineData("2")]
    [InlineData("5")]
    [InlineData("7")]
    public void LogoSetsUpTheGameForItsCooperatorThenLoadsLevel1(string cooperator)
    {
        // Case "5" rewrites the line to itself, so that case runs the shipped file unchanged.
        WriteConfiguration("cooperator_id = 5", "cooperator_id = " + cooperator);
        Application.systemLanguage = SystemLanguage.Chinese;
        // Logging is switched off beforehand, so reading 1 afterwards shows that start-up set it
        // from the configuration; the Chinese system language must reach Localization.language,
        // which Restart set to English.
        OutLog.mEnableLog = 0;
        string log = RunLogo();

        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("http://127.0.0.1:8710/center/" + cooperator, ServerManager.centerServerServerUrl);
        Assert.Equal("http://127.0.0.1:8710/iapconf/1.0.0/" + cooperator, ServerManager.getIAPConfUrl);
        // The version URL keeps its format placeholders and, unlike the other two, carries no
        // cooperator id.
        Assert.Equal("http://127.0.0.1:8710/version/{0}/{1}", ServerManager.updateVersionUrl);
        Assert.Equal("1.0.0", GameVersionManager.Instance.gameVersion);
        Assert.Equal(1, OutLog.mEnableLog);
        Assert.Equal("Chinese", Localization.language);
        Assert.Contains("[DataAnalysis Android] init app 1001 channel GooglePlay", log);
        // These two equalities test presence and absence together: each fails if the expected
        // cooperator lacks the effect or if another cooperator has it.
        Assert.Equal(cooperator == "2", FyberManagerControl.Instance.sponsorPayPlugin != null);
        Assert.Equal(cooperator == "5", log.Contains("[Adjust] start"));
    }

    [Fact]
    public void StartUpStopsBeforeLevel1WithoutConfigurationOrWithAKeyMissing()
    {
        // No WriteConfiguration call here, so dataDir holds no Configuration.txt and the first run
        // takes the missing-file path.
        Assert.Contains("Load ini failed !", RunLogo());
        Assert.Null(TempleData.Instance.configINI);
        // One more second shows the stop is not just a delay, because the level stays at 0.
        Engine.Run(1f);
        Assert.Equal(0, Application.loadedLevel);

        // Only the engine is reset between the two runs; the Restart state is not cleared again.
        Engine.Reset();
        WriteConfiguration("mLogType = 0", null);
        string log = RunLogo();
        // With the mLogType key gone, parsing throws ArgumentNullException after the server URLs
        // are set, so the center URL is in place but the analytics init never logs.
        Assert.Contains("ArgumentNullException", log);
        Assert.Equal("http://127.0.0.1:8710/center/5", ServerManager.centerServerServerUrl);
        Assert.DoesNotContain("[DataAnalysis", log);
        Assert.Equal(0, Application.loadedLevel);
    }

    /// <summary>The version check's scene against the server stand-in, which knows the given versions.</summary>
    CheckVersionFromServerController CheckVersion(int port)
    {
        // Points both URLs at this server's port and resets serverStatus to Null, so each case
        // shows only the status that the check itself sets.
        ServerManager.updateVersionUrl = "http://127.0.0.1:" + port + "/version/{0}/{1}";
        ServerManager.centerServerServerUrl = "http://127.0.0.1:" + port + "/center/5";
        ServerManager.cooperatorID = "5";
        ServerManager.serverStatus = ServerStatus.Null;
        // Client version 1.0.0 is what the server's latest and oldest versions are compared
        // against.
        GameVersionManager.Instance.InitGameVersion("1.0.0");
        var check = StartPrefab<CheckVersionFromServerController>("Profabs/CheckVersion/CheckVersionFromServer");
        Engine.Run(0.2f);
        return check;
    }

    /// <summary>
    /// Rows: a newer latest gives the optional pair of buttons; an oldest above the client's 1.0.0
    /// forces the compulsory button; a notice gives confirm; maintenance gives close; with nothing
    /// to say there is no dialog, an empty title and Normal status.
    /// </summary>
    [Theory]
    [InlineData("1.1.0", "1.0.0", null, false, "New version", "optionalCancelButton,optionalUpdateButton")]
    [InlineData("1.1.0", "1.1.0", null, false, "New version", "compulsiveUpdateButton")]
    [InlineData("1.0.0", "1.0.0", "Hello", false, "Notice", "confirmButton")]
    [InlineData("1.0.0", "1.0.0", null, true, "Maintenance", "closeButton")]
    [InlineData("1.0.0", "1.0.0", null, false, "", "")]
    public void VersionCheckShowsTheDialogTheServerAsksFor(string latest, string oldest, string notice, bool maintenance, string title, string buttons)
    {
        int port;
        GameServer server = StartGameServer(out port);
        server.LatestVersion = latest; server.OldestVersion = oldest; server.Notice = notice; server.Maintenance = maintenance;
        try
        {
            CheckVersionFromServerController check = CheckVersion(port);
            var shown = new List<string>();
            // Only active children that carry a UIButton are counted, in hierarchy order, so the
            // joined string checks the button order as well.
            foreach (Transform child in check.dialog.transform)
                if (child.gameObject.activeSelf && child.GetComponent<UIButton>() != null) shown.Add(child.name);

            Assert.Equal(buttons, string.Join(",", shown));
            Assert.Equal(buttons != "", check.dialog.activeSelf);
            Assert.Equal(title, check.titleLabel.text);
            // Expected status: Maintenance when the server reports it, Normal when no dialog was
            // needed, otherwise Null while the check waits on the player.
            Assert.Equal(maintenance ? ServerStatus.Maintenance : buttons == "" ? ServerStatus.Normal : ServerStatus.Null, ServerManager.serverStatus);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void VersionCheckButtonsOpenTheUpdatePageOrGoOnToTheCenterServer()
    {
        int port;
        GameServer server = StartGameServer(out port);
        server.LatestVersion = "1.1.0";
        try
        {
            CheckVersionFromServerController check = CheckVersion(port);
            // SendMessage calls the button's OnClick directly, with no input needed; the update
            // button opens cooperator 5's download page and leaves the check on screen.
            check.optionalUpdateButton.gameObject.SendMessage("OnClick");
            Assert.Equal("http://127.0.0.1:" + port + "/download/5", Application.lastOpenedURL);
            Assert.True(check.gameObject.activeSelf);

            check.optionalCancelButton.gameObject.SendMessage("OnClick");
            // Cancel goes on to the center server; within 0.2 seconds the check hides itself and
            // the status becomes Normal.
            Engine.Run(0.2f);
            Assert.False(check.gameObject.activeSelf);
            Assert.Equal(ServerStatus.Normal, ServerManager.serverStatus);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void SignatureErrorSceneSwitchesToItsNextSceneAfterItsDelay()
    {
        UserDataUpdater.instance.JumpToSigErrorScene("test");
        // The jump takes effect only on the next frame.
        Engine.Frame();
        Assert.Equal(UserDataUpdater.SigErrorSceneName, Application.loadedLevelName);

        // The SigError prefab's SceneSwitchFunction logs its tag on the first frame after it is
        // instantiated.
        Assert.Contains("[SigCheckError]", Console(() => { StartPrefab<SceneSwitchFunction>("Profabs/SigError/SigError"); Engine.Frame(); }));
        // The scene is unchanged at 2.5 seconds and is Logo by 3.5 seconds, which brackets the
        // switch delay.
        Engine.Run(2.5f);
        Assert.Equal(UserDataUpdater.SigErrorSceneName, Application.loadedLevelName);
        Engine.Run(1f);
        Assert.Equal("Logo", Application.loadedLevelName);
    }

    [Fact]
    public void AssetBundleVersionListIsWrittenAndReadBackOnce()
    {
        LoadAssetBundle loader = LoadAssetBundle.Instance;
        // The third element does not survive the write and the read: the row read back holds only
        // the name and the version.
        loader.assetBundleAndVersionDic.Add("ui_Android.assetbundle", new[] { "ui_Android.assetbundle", "3", "dropped" });
        var errors = new List<string>();
        loader.StartCoroutine(loader.UpdateAssetBundleAndVersionDic(() => errors.Add("write")));
        // The write runs as a coroutine, and 0.6 seconds lets it finish before the dictionary is
        // cleared.
        Engine.Run(0.6f);

        loader.assetBundleAndVersionDic.Clear();
        bool complete = false;
        // The callbacks are an error callback with a message, a failure callback and a completion
        // callback; on success only completion fires.
        loader.StartCoroutine(loader.InitAssetBundleAndVersionDic((o, s) => errors.Add(s), () => errors.Add("read"), () => complete = true));
        Engine.Frame();
        Assert.True(complete);
        Assert.Empty(errors);
        Assert.Equal(new[] { "ui_Android.assetbundle", "3" }, loader.assetBundleAndVersionDic["ui_Android.assetbundle"]);

        // Read again: the rows are already there, so the read fails.
        loader.StartCoroutine(loader.InitAssetBundleAndVersionDic((o, s) => errors.Add(s), () => errors.Add("read"), null));
        Engine.Frame();
        // The second read fails with an exception message because the key is already in the
        // dictionary, and then the failure callback adds "read".
        Assert.StartsWith("InitAssetBundleAndVersionDic--ex:", errors[0]);
        Assert.Equal("read", errors[1]);

        File.Delete(Path.Combine(dataDir, "AssetBundleAndVersion.txt"));
        // With the list file deleted, the error callback gets a null message, mapped here to "no
        // list".
        loader.StartCoroutine(loader.InitAssetBundleAndVersionDic((o, s) => errors.Add(s ?? "no list"), null, null));
        Engine.Frame();
        Assert.Equal("no list", errors[2]);
    }

    [Fact]
    public void BundlesLoadFromTheCacheListAndFromStreamingAssets()
    {
        // The bundle is a plain text file; the cache entry maps the platform-suffixed name to its
        // file URL and version.
        string bundle = Path.Combine(dataDir, "CutSceneAtlas_Android.assetbundle");
        File.WriteAllText(bundle, "bundle");
        LoadAssetBundle loader = LoadAssetBundle.Instance;
        loader.assetBundleAndVersionDic.Add("CutSceneAtlas_Android.assetbundle", new[] { "file://" + bundle, "1" });
        var loaded = new List<AssetBundle>();
        var progress = new List<float>();

        // Three loads are queued together: from the cache list, from streaming assets under the
        // same name, and a name found in neither, whose callback receives null.
        loader.LoadAssetBundleAsyncFromCache("CutSceneAtlas", loaded.Add, progress.Add);
        loader.LoadAssetBundleAsyncFromStreamingAssets("CutSceneAtlas", loaded.Add, null);
        loader.LoadAssetBundleAsyncFromStreamingAssets("Missing", loaded.Add, null);
        Engine.Run(0.2f);

        Assert.Equal(new[] { "CutSceneAtlas_Android.assetbundle", "CutSceneAtlas_Android.assetbundle" }, new[] { loaded[0].name, loaded[1].name });
        Assert.Null(loaded[2]);
        // Progress is reported only for the cache load: 0 at the start, 0.99 twice while loading,
        // then 1.
        Assert.Equal(new[] { 0f, 0.99f, 0.99f, 1f }, progress);
        Assert.Equal("CutSceneAtlas", loaded[0].Load("CutSceneAtlas", typeof(UIAtlas)).name);

        // An object from a bundle that fails to load comes back null, and the caller still hears.
        loader.assetBundleAndVersionDic.Add("Missing_Android.assetbundle", new[] { "file://" + bundle + ".gone", "1" });
        var objects = new List<UnityEngine.Object>();
        // Each object load calls back exactly once, including the two whose bundle fails, which
        // pass null.
        loader.LoadObjectAsyncFromCache("CutSceneAtlas", "Panel", objects.Add, null);
        loader.LoadObjectAsyncFromCache("Missing", "Panel", objects.Add, null);
        loader.LoadObjectAsync("Missing", "Panel", objects.Add, null);
        Engine.Run(0.2f);
        Assert.Equal(3, objects.Count);
        Assert.Equal("Panel", objects[0].name);
        Assert.True(objects[1] == null && objects[2] == null);
    }

    [Theory]
    [InlineData(RuntimePlatform.LinuxPlayer, false, "only on Android")]
    [InlineData(RuntimePlatform.Android, true, "Main = ...")]
    [InlineData(RuntimePlatform.Android, false, "FetchOBB")]
    public void ObbIsFetchedOnAndroidWhenTheMainFileIsMissing(RuntimePlatform platform, bool mainFile, string expected)
    {
        Application.platform = platform;
        // When mainFile is set, the main OBB file is written under dataDir/obb; on Android that
        // case only logs the main path.
        Directory.CreateDirectory(Path.Combine(dataDir, "obb"));
        if (mainFile) File.WriteAllText(Path.Combine(dataDir, "obb", "main.1.com.game.obb"), "");

        string log = Console(() => { Start<DownloadObb>(); Engine.Frame(); });
        Assert.Contains(expected, log);
        // FetchOBB is logged only on Android when the main file is missing.
        Assert.Equal(platform == RuntimePlatform.Android && !mainFile, log.Contains("FetchOBB"));
    }

    [Fact]
    public void EnterNetGameEnablesItsLoginPanel()
    {
        // The key is spelled the way the game reads it, and the stored name shows up in the logged
        // line.
        PlayerPrefs.SetString("playerNickNmae", "Wukong");
        string log = Console(() => { StartPrefab<EnterNetGame>("Profabs/NetGame/EnterNetGame"); Engine.Frame(); });
        Assert.Contains("playerNickNmae:Wukong", log);
        Assert.True(Object.FindObjectOfType<LoginPanel>().isEnabled);
    }
}
