/// <summary>
/// Who the analytics reports come from: platform, app and channel ([DataAnalysis] in Configuration.txt).
/// </summary>
public class DataAnalysisData
{
    public string platform;
    public string appId;
    public string channelId;
}
