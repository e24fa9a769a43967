// Stand-in for NGUI: replaces NGUI's TweenAlpha: fades the alpha of the UIWidget or UIPanel on
// its object (or, lacking one, the first below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;

	UIRect cachedRect
	{
		get
		{
			if (mRect == null)
			{
				mRect = GetComponent<UIRect>();
				if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			}
			return mRect;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (cachedRect != null) cachedRect.alpha = from + (to - from) * factor;
	}
}
