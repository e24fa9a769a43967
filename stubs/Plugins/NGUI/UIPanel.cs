// Stand-in for NGUI: replaces NGUI's UIPanel. Keeps its alpha; nothing is drawn.
using UnityEngine;

/// <summary>A panel of widgets with one alpha for all of them.</summary>
public class UIPanel : UIRect
{
	[SerializeField] protected float mAlpha = 1f;

	/// <summary>The panel's alpha, kept within 0..1.</summary>
	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
