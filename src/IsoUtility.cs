using UnityEngine;

/// <summary>
/// The isometric view: the camera looks down 30 degrees, turned 45 degrees about the vertical.
/// </summary>
public class IsoUtility {
	private static readonly Vector3 viewDir = Quaternion.Euler(30f, 45f, 0f) * Vector3.forward;

	/// <summary>
	/// The point of the ground (y = 0) seen at v: v carried along the view direction down to the ground.
	/// </summary>
	public static Vector3 VecIsoTo3D(Vector3 v) {
		return v - viewDir * (v.y / viewDir.y);
	}
}
