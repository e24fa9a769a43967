using UnityEngine;

/// <summary>
/// The in-game HUD, in the level scene: the screen areas its buttons cover.
/// </summary>
public class InGameUIManager : MonoBehaviour {
	public Rect[] uiAreas = new Rect[0];
	private static InGameUIManager instance;

	private void Awake() {
		instance = this;
	}

	/// <summary>
	/// True when the screen point is on the HUD, so a tap there is not a command.
	/// </summary>
	public static bool IsPosOnUI(Vector3 pos) {
		if (instance == null) {
			return false;
		}
		foreach (Rect area in instance.uiAreas) {
			if (area.Contains(pos)) {
				return true;
			}
		}
		return false;
	}
}
