using UnityEngine;

/// <summary>
/// This frame's tap: a touch that ended, or the mouse button let go.
/// </summary>
public class TouchInput {
	public static bool Tapped {
		get { return Input.touchCount > 0 ? Input.GetTouch(0).phase == TouchPhase.Ended : Input.GetMouseButtonUp(0); }
	}

	/// <summary>
	/// The screen point of the tap.
	/// </summary>
	public static Vector3 TapPosition {
		get { return Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition; }
	}
}
