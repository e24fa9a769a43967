using UnityEngine;

/// <summary>
/// The game's logger. Nothing is written while mEnableLog is 0; with mLogType 1 the lines go to
/// the on-screen MKGUILog once it has started, otherwise to the console. Both come from the
/// [Log] section of Configuration.txt.
/// </summary>
public class OutLog
{
    public static int mEnableLog = 1;
    public static int mLogType = 0;

    private static OutLog mInstance;
    public static OutLog Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new OutLog();
            return mInstance;
        }
    }

    public void Log(string content)
    {
        Write(content, Color.white, false);
    }

    public void LogError(string content)
    {
        Write(content, Color.red, true);
    }

    public void printf(string content)
    {
        Write(content, Color.white, false);
    }

    private void Write(string content, Color color, bool isError)
    {
        if (mEnableLog == 0)
            return;
        if (mLogType == 1 && MKGUILog.Instance != null)
            MKGUILog.Instance.PrintLog(content, color);
        else if (isError)
            Debug.LogError(content);
        else
            Debug.Log(content);
    }
}
