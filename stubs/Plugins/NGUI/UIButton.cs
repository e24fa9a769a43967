// Stand-in for NGUI: replaces NGUI's UIButton. A tap (OnClick, sent by the host as NGUI's camera
// would) runs the onClick list while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A button: an enabled state and the list of callbacks run on a click.</summary>
public class UIButton : MonoBehaviour
{
	/// <summary>A button's onClick list is running: a click sent from it does nothing, as in NGUI.</summary>
	static bool sClicking;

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
		if (sClicking || !isEnabled) return;
		sClicking = true;
		try { EventDelegate.Execute(onClick); }
		finally { sClicking = false; }
	}
}
