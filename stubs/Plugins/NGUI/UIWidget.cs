// Stand-in for NGUI: replaces NGUI's UIRect and UIWidget (the base of labels and sprites).
// Holds a colour and its alpha; nothing is drawn.
using UnityEngine;

/// <summary>Something with an alpha that TweenAlpha can fade: a widget or a panel.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

/// <summary>A widget: a colour (with alpha); shown or hidden through Behaviour.enabled.</summary>
public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}
}
