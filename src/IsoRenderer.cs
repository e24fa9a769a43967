using UnityEngine;

/// <summary>
/// Draws a unit's or an effect's model: RenderPrefab is the model in the prefab, RenderObj the model
/// drawn in the scene. CurColor tints the model's renderers.
/// </summary>
public class IsoRenderer : MonoBehaviour {
	public Transform RenderPrefab;
	[HideInInspector]
	public GameObject RenderObj;
	private Color curColor = Color.white;

	public Color CurColor {
		get { return curColor; }
		set {
			curColor = value;
			foreach (Renderer r in RenderObj.GetComponentsInChildren<Renderer>(true)) {
				r.material.color = value;
			}
		}
	}

	private void Awake() {
		RenderObj = RenderPrefab.gameObject;
	}
}
