/*
 * Moves tf_Target between out_localPos and in_localPos and drives a uniform scale, and optionally
 * a UIPanel's alpha, from curves over fadeIn_Time or fadeOut_Time. PlayAnim cancels any running
 * fade and then either snaps to the end pose or starts DoPlayAnim. state is Fade while a run is in
 * progress and In or Out once it ends. Start can play a fade by itself when auto_FadeOnStart is
 * set.
 */
using UnityEngine;
using System.Collections;

public class UIFadeAnimation : MonoBehaviour
{
	public enum AnimState 
	{
		In,			// 渐入状态
		Out,		// 渐出状态
		Fade,		// 渐变状态
		Idle		// 无状态
	}

	[SerializeField] private Transform tf_Target;

	[SerializeField] private Vector3 in_localPos;
	[SerializeField] private Vector3 out_localPos;

	[SerializeField] private bool useAlpha;
	[SerializeField] private UIPanel alphaPanel;

	[SerializeField] private float fadeIn_Time;
	[SerializeField] private float fadeOut_Time;

	[SerializeField] private bool auto_FadeOnStart;
	[SerializeField] private bool auto_FadeAtOnce;
	[SerializeField] private AnimState auto_FadeType;

	/// <summary>
	/// Translate curves map the 0–1 rate to the fraction of the way between the two positions.
	/// Scale curves give the uniform scale factor and alpha curves the panel alpha; the defaults
	/// keep both at 1.
	/// </summary>
	[SerializeField] private AnimationCurve fadeIn_TranslateCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	[SerializeField] private AnimationCurve fadeIn_ScaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
	[SerializeField] private AnimationCurve fadeIn_AlphaCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);

	[SerializeField] private AnimationCurve fadeOut_TranslateCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	[SerializeField] private AnimationCurve fadeOut_ScaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
	[SerializeField] private AnimationCurve fadeOut_AlphaCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);

	private AnimState state = AnimState.Idle;
	
	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		if( auto_FadeOnStart) {
			// A saved type of In plays the fade in; any other type, including Out, plays the fade
			// out.
			PlayAnim( auto_FadeType == AnimState.In, auto_FadeAtOnce);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public AnimState GetCurrentState()
	{
		return state;
	}

	public bool IsInFade()
	{
		return state == AnimState.Fade;
	}

	public void PlayAnim( bool fadeIn, bool atOnce = false)
	{
		// Stopping by name only affects coroutines started by name, so the StartCoroutine below
		// must keep the string form for a new call to cancel a running fade.
		StopCoroutine( "DoPlayAnim");

		// Snapping uses each curve's value at 1, the same end pose an animated run finishes with.
		if( atOnce) {
			if( fadeIn) {
				tf_Target.localPosition = in_localPos;
				tf_Target.localScale = Vector3.one * fadeIn_ScaleCurve.Evaluate( 1f);

				if( useAlpha) {
					alphaPanel.alpha = fadeIn_AlphaCurve.Evaluate( 1f);
				}

				state = AnimState.In;
			}
			else {
				tf_Target.localPosition = out_localPos;
				tf_Target.localScale = Vector3.one * fadeOut_ScaleCurve.Evaluate( 1f);

				if( useAlpha) {
					alphaPanel.alpha = fadeOut_AlphaCurve.Evaluate( 1f);
				}

				state = AnimState.Out;
			}	
		}
		else {
			StartCoroutine( "DoPlayAnim", fadeIn);
		}
	}

	/// <summary>
	/// Rate is elapsed time divided by the duration, starting from one frame's delta, so the first
	/// frame is already past 0. At 60 fps with a 0.5 s duration it starts near 0.033 and the loop
	/// runs about 30 frames. A duration of 0 gives an infinite rate and goes straight to the end
	/// values.
	/// </summary>
	IEnumerator DoPlayAnim( bool fadeIn)
	{
		state = AnimState.Fade;
	
		if( fadeIn) {
			float time = Time.deltaTime;
			float rate = time / fadeIn_Time;

			// Each fade starts from the opposite end position, not the current one, so
			// interrupting a run makes the target jump.
			Vector3 translateDir = in_localPos - out_localPos;

			while( rate < 1f) {
				tf_Target.localPosition = out_localPos + translateDir * fadeIn_TranslateCurve.Evaluate( rate);
				tf_Target.localScale = Vector3.one * fadeIn_ScaleCurve.Evaluate( rate);

				if( useAlpha) {
					alphaPanel.alpha = fadeIn_AlphaCurve.Evaluate( rate);
				}

				yield return 1;

				time += Time.deltaTime;
				rate = time / fadeIn_Time;
			} 

			// Exact end values are set after the loop because the last rate seen inside it is
			// below 1.
			tf_Target.localPosition = in_localPos;
			tf_Target.localScale = Vector3.one * fadeIn_ScaleCurve.Evaluate( 1f);

			if( useAlpha) {
				alphaPanel.alpha = fadeIn_AlphaCurve.Evaluate( 1f);
			}

			state = AnimState.In;
		}
		else {
			float time = Time.deltaTime;
			float rate = time / fadeOut_Time;
			
			Vector3 translateDir = out_localPos - in_localPos;
			
			while( rate < 1f) {
				tf_Target.localPosition = in_localPos + translateDir * fadeOut_TranslateCurve.Evaluate( rate);
				tf_Target.localScale = Vector3.one * fadeOut_ScaleCurve.Evaluate( rate);

				if( useAlpha) {
					alphaPanel.alpha = fadeOut_AlphaCurve.Evaluate( rate);
				}
				
				yield return 1;
				
				time += Time.deltaTime;
				rate = time / fadeOut_Time;
			} 
			
			tf_Target.localPosition = out_localPos;
			tf_Target.localScale = Vector3.one * fadeOut_ScaleCurve.Evaluate( 1f);
			
			if( useAlpha) {
				alphaPanel.alpha = fadeOut_AlphaCurve.Evaluate( 1f);
			}

			state = AnimState.Out;
		}
	}

}
