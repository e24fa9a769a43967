using System;
using System.Collections.Generic;

/// <summary>
/// Named events: a listener kept under a name is called by Broadcast(name). Cleanup forgets them
/// all (MessengerHelper calls it when the scene goes).
/// </summary>
public static class Messenger
{
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void Broadcast(string eventType)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            Action callback = d as Action;
            if (callback != null)
                callback();
        }
    }

    public static void Cleanup()
    {
        eventTable.Clear();
    }
}
