using UnityEngine;

/// <summary>
/// On an effect's model: a one-shot effect removes itself after duration seconds; a looping one
/// plays until StopLooping, then lasts duration more.
/// </summary>
public class ParticleAutoDestroy : MonoBehaviour {
	public float duration = 1f;
	public bool looping = false;
	private float timeLeft;

	private void Start() {
		timeLeft = duration;
	}

	public void StopLooping() {
		looping = false;
		timeLeft = duration;
	}

	private void Update() {
		if (looping) {
			return;
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0f) {
			IsoRenderer effect = GetComponentInParent<IsoRenderer>();
			Destroy(effect != null ? effect.gameObject : gameObject);
		}
	}
}
