// Stand-in for NGUI: replaces NGUI's UISlider (value, and the older name sliderValue for it).
using UnityEngine;

/// <summary>A slider; sliderValue is the same float as value.</summary>
public class UISlider : UIProgressBar
{
	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}
}
