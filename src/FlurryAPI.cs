/*
 * Static pass-through wrappers over the Flurry analytics client. Plain events are logged untimed
 * with no parameters, and StartTimeEvent logs a timed event that EndTimeEvent closes by the same
 * name.
 */
using System.Collections.Generic;

public class FlurryAPI 
{

	public FlurryAPI () 
	{
	}

	public static void StartSession (string apiKey) 
	{
		Flurry.startSession(apiKey);
	}

	public static void LogEvent (string eventName) 
	{
		Flurry.logEvent(eventName, null, false);
	}

	public static void LogEventWithParameters (string eventName, Dictionary<string,string> parametersDic, bool isTimed) 
	{
		Flurry.logEvent(eventName, parametersDic, isTimed);
	}

	public static void StartTimeEvent (string eventName) 
	{
		Flurry.logEvent(eventName, null, true);
	}

	public static void EndTimeEvent (string eventName) 
	{
		Flurry.endTimedEvent(eventName);
	}

	/// <summary>
	/// Defaults to true when called without an argument, as does the close variant below.
	/// </summary>
	public static void SetSessionReportsOnPauseEnabled(bool sendSessionReportsOnPause = true)
	{
		Flurry.setSessionReportsOnPauseEnabled(sendSessionReportsOnPause);
	}

	public static void SetSessionReportsOnCloseEnabled(bool sendSessionReportsOnClose = true)
	{
		Flurry.setSessionReportsOnCloseEnabled(sendSessionReportsOnClose);
	}
}
