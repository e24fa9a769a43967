using UnityEngine;

/// <summary>
/// Plays effects: the prefab Resources/VFX/&lt;name&gt;, put at the point.
/// </summary>
public class VFXPlayer {
	public const string VfxPath = "VFX/";

	/// <summary>
	/// A one-shot effect removes itself; any other loops until its ParticleAutoDestroy is told to
	/// stop. No name, or no such effect, plays nothing and gives null.
	/// </summary>
	public static IsoRenderer Play(string vfxName, Vector3 position, Quaternion rotation, bool oneShot) {
		if (string.IsNullOrEmpty(vfxName)) {
			return null;
		}
		GameObject prefab = Resources.Load(VfxPath + vfxName, typeof(GameObject)) as GameObject;
		if (prefab == null || prefab.GetComponent<IsoRenderer>() == null) {
			OutLog.Instance.LogError("Cannot find the effect " + vfxName);
			return null;
		}
		GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
		IsoRenderer renderer = go.GetComponent<IsoRenderer>();
		ParticleAutoDestroy autoDestroy = renderer.RenderObj.GetComponent<ParticleAutoDestroy>();
		if (autoDestroy != null) {
			autoDestroy.looping = !oneShot;
		}
		return renderer;
	}
}
