/*
 * Boot sequence: shows the logo for 5.5 seconds, reads Configuration.txt and waits for the INI
 * callback. It then pushes settings into the version, server, log and analytics managers, starts
 * Fyber, may start Adjust, and loads scene 1. The step field is the handshake between the read
 * callback and the coroutine. The order is required: the server configuration sets cooperatorID
 * before the Adjust check and fills the version-check URL template used later.
 */
using UnityEngine;
using System.Collections;
using com.adjust.sdk;
using System;


public class Logo : MonoBehaviour {

    void Start()
    {
        StartCoroutine(InitConfiguration());
    }

    /// <summary>
    /// Stays 0 until OnINIReadComplete increments it.
    /// </summary>
    private int step = 0;

    private IEnumerator InitConfiguration()
    {
        //停顿5.5秒让图片一直显示
        yield return new WaitForSeconds(5.5f);

        string fileName = "Configuration.txt";
        INI.Instance.ReadINI(fileName,OnINIReadComplete);

        // Polls once per frame until the read callback has run.
        while (step == 0)
        {
            yield return 1;
        }
        if (TempleData.Instance.configINI == null)
        {
            yield break;
        }

        InitGameVersion(TempleData.Instance.configINI);

        InitServerUrlConfiguration(TempleData.Instance.configINI);

        InitOutLogConfig(TempleData.Instance.configINI);

        InitDataAnalysis(TempleData.Instance.configINI);

        FyberManagerControl.Instance.InitFyber();

        //adjust
        if (ServerManager.cooperatorID == "5")
        {
            // Adjust starts only when the INI's cooperator id is "5".
            InitAdjustSdk();
        }
        // Waits one frame before loading the next scene.
        yield return null;

        InitOtherAndLoadLevel();
    }

    /// <summary>
    /// 加载服务器Url
    /// </summary>
    private void InitServerUrlConfiguration(INIData ini)
    {
        // Values are read by key and section; this one arrives as an object and is turned into a
        // string.
        ServerManager.cooperatorID = ini.GetValueByKey("cooperator_id", "Cooperator").ToString();
        // The template's {0} is replaced by the cooperator id.
        ServerManager.centerServerServerUrl = string.Format(ini.GetStringByKey("CenterServerServerUrl", "Test"), ServerManager.cooperatorID);
        ServerManager.gameServerUrl = ini.GetStringByKey("GameServerUrl", "Test");
        // Stored as an unfilled template; the version check fills in the game version and
        // cooperator id.
        ServerManager.updateVersionUrl = ini.GetStringByKey("UpdateVersionUrl", "Test");
        // {0} becomes the INI game version and {1} the cooperator id.
        ServerManager.getIAPConfUrl = string.Format(ini.GetStringByKey("GetIAPConfUrl", "Test"), ini.GetStringByKey("Version", "Game"), ServerManager.cooperatorID);
        ServerManager.getUpdateConfigXmlUrl = ini.GetStringByKey("GetUpdateConfigXmlUrl", "Test");
        PlayerPrefs.SetString("ItunesAppleUrl", ini.GetStringByKey("ItunesAppleUrl", "Test"));
        PlayerPrefs.SetString("SelectLanguageKey", ini.GetStringByKey("SupportedLanguage", "FB"));
        // Runs after the language key is stored in PlayerPrefs.
        SwitchLanguage.Instance.SetLanguage();
    }

    /// <summary>
    /// 初始化游戏版本
    /// </summary>
    private void InitGameVersion(INIData ini)
    {
        GameVersionManager.Instance.InitGameVersion(ini.GetStringByKey("Version", "Game"));
    }

    /// <summary>
    /// 调用OutLog的设置
    /// </summary>
    private void InitOutLogConfig(INIData ini)
    {
        // Int32.Parse throws if the value is missing or not an integer, which stops the coroutine
        // before the scene loads.
        OutLog.mEnableLog = Int32.Parse(ini.GetStringByKey("mEnableLog", "Log"));
        OutLog.mLogType = Int32.Parse(ini.GetStringByKey("mLogType", "Log"));
    }

    /// <summary>
    /// 初始化分析工具数据
    /// </summary>
    private void InitDataAnalysis(INIData ini)
    {
        DataAnalysisData analysisData = new DataAnalysisData();
        analysisData.platform = ini.GetStringByKey("Platform", "DataAnalysis");
        analysisData.appId = ini.GetStringByKey("AppId", "DataAnalysis");
        analysisData.channelId = ini.GetStringByKey("ChannelId", "DataAnalysis");

        DataAnalysisManager.Instance.InitDataAnalysis(analysisData);
    }


    private void InitOtherAndLoadLevel()
    {
        // Loads build index 1.
        Application.LoadLevel(1);
    }

    /// <summary>
    /// 加载完配置文件后的回调
    /// </summary>
    /// <param name="o">Object.</param>
    private void OnINIReadComplete(object o)
    {
        INIData ini = o as INIData;
        // A failed read is logged; step still advances with the null config stored, and the
        // start-up stops there.
        if (ini == null)
        {
            OutLog.Instance.printf("Load ini failed !");
        }
        TempleData.Instance.configINI = ini;
        step++;
    }

    //adjust
    private void InitAdjustSdk()
    {
        AdjustConfig adjustConfig = new AdjustConfig(
                "YOUR_ADJUST_APP_TOKEN",
                AdjustEnvironment.Sandbox);
        adjustConfig.setStartAutomatically(true);
        adjustConfig.setLogLevel(AdjustLogLevel.Verbose);
        // Attribution changes are sent to attributionChangedDelegate, which logs them.
        adjustConfig.setAttributionChangedDelegate(attributionChangedDelegate, "Adjust");

        Debug.Log("-----------------Adjust.start1");
        Adjust.start(adjustConfig);
        Debug.Log("-----------------Adjust.start2");
    }

    public void attributionChangedDelegate(AdjustAttribution attribution)
    {
        Debug.Log("Attribution changed");
        // Each attribution field is logged only when it is present.
        if (attribution.trackerName != null) Debug.Log("trackerName " + attribution.trackerName);
        if (attribution.trackerToken != null) Debug.Log("trackerToken " + attribution.trackerToken);
        if (attribution.network != null) Debug.Log("network " + attribution.network);
        if (attribution.campaign != null) Debug.Log("campaign " + attribution.campaign);
        if (attribution.adgroup != null) Debug.Log("adgroup " + attribution.adgroup);
        if (attribution.creative != null) Debug.Log("creative " + attribution.creative);
    }
}
