using UnityEngine;

/// <summary>
/// The level's nav map, in the level scene: ground areas (x, z) each with its nav layer bits.
/// </summary>
public class PathFind : MonoBehaviour {
	public Rect[] areas = new Rect[0];
	public int[] areaMasks = new int[0];
	private static PathFind instance;

	private void Awake() {
		instance = this;
	}

	/// <summary>
	/// True when an area holding the point has a layer of the mask; false with no nav map.
	/// </summary>
	public static bool IsPositionValide(Vector2 pos, int mask) {
		if (instance == null) {
			return false;
		}
		for (int i = 0; i < instance.areas.Length; ++i) {
			if (instance.areas[i].Contains(pos) && (instance.areaMasks[i] & mask) != 0) {
				return true;
			}
		}
		return false;
	}
}
