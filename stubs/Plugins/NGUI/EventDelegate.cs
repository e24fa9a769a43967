// Stand-in for NGUI: replaces NGUI's EventDelegate, the callback lists of buttons, toggles,
// sliders and tweens.
using System;
using System.Collections.Generic;

/// <summary>One callback of an NGUI event list.</summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[NonSerialized] Callback mCachedCallback;

	EventDelegate(Callback call) { mCachedCallback = call; }

	/// <summary>Runs every delegate of the list in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate d = list[i];
			if (d != null && d.mCachedCallback != null) d.mCachedCallback();
		}
	}

	/// <summary>Adds the callback unless the list already holds it; returns its entry.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate existing in list)
			if (existing != null && Equals(existing.mCachedCallback, callback)) return existing;
		EventDelegate d = new EventDelegate(callback);
		list.Add(d);
		return d;
	}
}
