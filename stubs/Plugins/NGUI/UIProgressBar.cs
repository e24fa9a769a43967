// Stand-in for NGUI: replaces NGUI's UIProgressBar, the base of UISlider and UIScrollBar.
// Keeps one value in 0..1; nothing is drawn.
using UnityEngine;

/// <summary>A bar with one value in 0..1.</summary>
public class UIProgressBar : MonoBehaviour
{
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
