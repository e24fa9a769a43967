// Stand-in for NGUI: replaces NGUI's UITweener, the base of TweenAlpha/Position/Scale/Rotation.
// While enabled it moves its factor by Time.deltaTime / duration each frame and applies the value;
// at the end it runs onFinished and disables itself (Style.Once).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A tween from "from" to "to" over duration seconds, played by enabling it.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose onFinished list is running, as in NGUI.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	/// <summary>Factor change per second; negative while playing in reverse.</summary>
	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Math.Abs(duration > 0f ? 1f / duration : 1000f) * (mAmountPerDelta < 0f ? -1f : 1f);
			}
			return mAmountPerDelta;
		}
	}

	/// <summary>How far the tween is, 0..1.</summary>
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	protected virtual void Update()
	{
		float time = Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += amountPerDelta * Time.deltaTime;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - (float)Math.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= (float)Math.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current == null)
			{
				current = this;
				try { EventDelegate.Execute(onFinished); }
				finally { current = null; }
			}
			else EventDelegate.Execute(onFinished);
		}
		else Sample(mFactor, false);
	}

	/// <summary>Applies the value at the given factor, eased by the method.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) val = val * val;
		else if (method == Method.EaseOut) val = 1f - (1f - val) * (1f - val);
		else if (method == Method.EaseInOut) val = val < 0.5f ? 2f * val * val : 1f - 2f * (1f - val) * (1f - val);
		OnUpdate(val, isFinished);
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Plays from the current factor towards the end (forward) or the start.</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = Math.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction and applies that value.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Plays in the other direction.</summary>
	public void Toggle()
	{
		if (mFactor > 0f) mAmountPerDelta = -amountPerDelta;
		else mAmountPerDelta = Math.Abs(amountPerDelta);
		enabled = true;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
