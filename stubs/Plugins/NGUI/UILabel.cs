// Stand-in for NGUI: replaces NGUI's UILabel. Keeps its text and colour; nothing is drawn.
using UnityEngine;

/// <summary>A text widget.</summary>
public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";

	/// <summary>The text shown; null becomes "" as in NGUI.</summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
