// Stand-in for NGUI: replaces NGUI's UICamera, the component on a UI camera that turns taps into
// OnClick/OnPress messages. Here the host sends those messages itself; this only marks the camera.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Marks a UI camera (found with NGUITools.FindInParents); keeps the list of enabled ones.</summary>
public class UICamera : MonoBehaviour
{
	public static List<UICamera> list = new List<UICamera>();

	/// <summary>The first enabled UI camera, or null.</summary>
	public static UICamera eventHandler { get { return list.Count > 0 ? list[0] : null; } }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}
