// Stand-in for NGUI: replaces NGUI's EventDelegate, the callback lists of buttons, toggles,
// sliders and tweens.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>One callback of an NGUI event list: a delegate, or a method of a MonoBehaviour by name.</summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>Removed from its list after it has run once.</summary>
	public bool oneShot;

	MonoBehaviour mTarget;
	string mMethodName;
	[NonSerialized] Callback mCachedCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCachedCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public MonoBehaviour target { get { return mTarget; } }
	public string methodName { get { return mMethodName; } }

	public bool isValid
	{
		get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
	}

	/// <summary>Runs the callback; false when there is nothing to run.</summary>
	public bool Execute()
	{
		if (mCachedCallback != null) { mCachedCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo m = mTarget.GetType().GetMethod(mMethodName,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m == null) { Debug.LogError("EventDelegate: no method " + mMethodName + "() on " + mTarget.GetType().Name); return false; }
		m.Invoke(mTarget, null);
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return !isValid;
		if (obj is Callback) return mCachedCallback != null && mCachedCallback.Equals(obj);
		EventDelegate d = obj as EventDelegate;
		if (d == null) return false;
		if (mCachedCallback != null || d.mCachedCallback != null) return Equals(mCachedCallback, d.mCachedCallback);
		return mTarget == d.mTarget && mMethodName == d.mMethodName;
	}

	public override int GetHashCode()
	{
		return mCachedCallback != null ? mCachedCallback.GetHashCode() : (mMethodName ?? "").GetHashCode();
	}

	/// <summary>Runs every delegate of the list in order; one-shot ones are removed after running.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate d = list[i];
			if (d == null) continue;
			d.Execute();
			// The callback may have changed the list.
			if (i >= list.Count) break;
			if (list[i] != d) continue;
			if (d.oneShot) { list.RemoveAt(i); --i; }
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (EventDelegate d in list)
			if (d != null && d.isValid) return true;
		return false;
	}

	/// <summary>Replaces the list's contents with this one callback.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate d = new EventDelegate(callback);
		list.Clear();
		list.Add(d);
		return d;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>Adds the callback unless the list already holds it; returns its entry.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate existing in list)
			if (existing != null && existing.Equals(callback)) return existing;
		EventDelegate d = new EventDelegate(callback);
		d.oneShot = oneShot;
		list.Add(d);
		return d;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate existing in list)
			if (existing != null && existing.Equals(ev)) return;
		list.Add(ev);
	}

	/// <summary>Removes the callback; true when it was there.</summary>
	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
		}
		return false;
	}
}
