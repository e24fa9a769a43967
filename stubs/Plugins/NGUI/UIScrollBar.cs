// Stand-in for NGUI: replaces NGUI's UIScrollBar (a slider whose value is the scroll position).
using UnityEngine;

/// <summary>A scroll bar: value is the scroll position in 0..1.</summary>
public class UIScrollBar : UISlider
{
}
