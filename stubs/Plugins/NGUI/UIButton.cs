// Stand-in for NGUI: replaces NGUI's UIButton. A tap (OnClick, sent by the host as NGUI's camera
// would) runs the onClick list while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A button: an enabled state and the list of callbacks run on a click.</summary>
public class UIButton : MonoBehaviour
{
	/// <summary>The button whose onClick list is running, as in NGUI.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] protected bool mIsEnabled = true;

	/// <summary>Whether a click does anything (the component must be enabled too).</summary>
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}
