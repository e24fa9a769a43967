using UnityEngine;

/// <summary>
/// On a buff effect's model: the tint the buffed unit takes while the buff lasts.
/// </summary>
public class BuffColor : MonoBehaviour {
	public Color Color = Color.white;
}
