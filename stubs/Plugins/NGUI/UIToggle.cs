// Stand-in for NGUI: replaces NGUI's UIToggle (check box / radio button). A tap (OnClick) flips
// it.
using UnityEngine;

/// <summary>An on/off toggle.</summary>
public class UIToggle : MonoBehaviour
{
	[SerializeField] bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set { mIsActive = value; }
	}

	void OnClick()
	{
		if (!enabled) return;
		value = !value;
	}
}
