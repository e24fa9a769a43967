// Stand-in for NGUI: replaces NGUI's UIToggle (check box / radio button). A tap (OnClick) flips
// it; toggles of one non-zero group act as radio buttons.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An on/off toggle; onChange runs when the value changes.</summary>
public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	/// <summary>The toggle whose onChange list is running, as in NGUI.</summary>
	public static UIToggle current;

	/// <summary>Toggles sharing a non-zero group: turning one on turns the others off.</summary>
	public int group = 0;
	/// <summary>The value before Start, as set in the scene.</summary>
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) { startsActive = value; mIsActive = value; mStarted = true; }
			else Set(value);
		}
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mIsActive = startsActive;
	}

	void OnClick()
	{
		if (!enabled) return;
		// In a group a tap cannot turn the active toggle off.
		if (group != 0 && value) return;
		value = !value;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
		{
			foreach (UIToggle t in list.ToArray())
				if (t != this && t.group == group && t.mIsActive) t.Set(false);
		}
		mIsActive = state;
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = null; }
	}
}
