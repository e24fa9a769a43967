// Stand-in for NGUI: replaces NGUI's UITweener, the base of TweenAlpha/Position/Scale/Rotation.
// While enabled it moves its factor by Time.deltaTime / duration each frame and applies the value;
// at the end it runs onFinished and disables itself.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A tween from "from" to "to" over duration seconds, played by enabling it.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	/// <summary>-1 while playing in reverse.</summary>
	float mDirection = 1f;

	/// <summary>Factor change per second; negative while playing in reverse.</summary>
	float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; } }

	/// <summary>How far the tween is, 0..1.</summary>
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	void Update()
	{
		mFactor += amountPerDelta * Time.deltaTime;

		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else OnUpdate(Mathf.Clamp01(mFactor), false);
	}

	/// <summary>Plays from the current factor towards the end.</summary>
	public void PlayForward() { mDirection = 1f; enabled = true; }
	/// <summary>Plays from the current factor towards the start.</summary>
	public void PlayReverse() { mDirection = -1f; enabled = true; }

	/// <summary>Goes back to the start of the current direction and applies that value.</summary>
	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
