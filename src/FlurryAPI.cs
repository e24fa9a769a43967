using System.Collections.Generic;

/// <summary>
/// Every method is empty, so analytics calls have no effect and their arguments go unchecked.
/// </summary>
public class FlurryAPI 
{

	public FlurryAPI () 
	{
	}

	public static void StartSession (string apiKey) 
	{
	}

	public static void LogEvent (string eventName) 
	{
	}

	public static void LogEventWithParameters (string eventName, Dictionary<string,string> parametersDic, bool isTimed) 
	{
	}

	public static void StartTimeEvent (string eventName) 
	{
	}

	public static void EndTimeEvent (string eventName) 
	{
	}

	public static void SetSessionReportsOnPauseEnabled(bool sendSessionReportsOnPause = true)
	{
	}

	public static void SetSessionReportsOnCloseEnabled(bool sendSessionReportsOnClose = true)
	{
	}
}
