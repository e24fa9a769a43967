using UnityEngine;

/// <summary>
/// Plays a unit's animation clips by name; a clip plays until another is played.
/// </summary>
public class IsoAnimation : MonoBehaviour {
	private string playing = string.Empty;

	public bool IsPlaying(string animName) {
		return playing == animName;
	}

	/// <summary>
	/// With queued, the clip follows the one playing; else it starts now.
	/// </summary>
	public void Play(string animName, bool queued) {
		playing = animName;
		UnityEngine.Animation anim = GetComponentInChildren<UnityEngine.Animation>();
		if (anim == null) {
			return;
		}
		if (queued) {
			anim.CrossFadeQueued(animName, 0.1f, QueueMode.CompleteOthers);
		} else {
			anim.Play(animName);
		}
	}
}
