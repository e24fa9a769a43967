// Stand-in for NGUI: replaces NGUI's UIProgressBar, the base of UISlider and UIScrollBar.
// Keeps one value in 0..1; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A bar with one value in 0..1; onChange runs when the value changes.</summary>
public class UIProgressBar : MonoBehaviour
{
	/// <summary>The bar whose onChange list is running, as in NGUI.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}
