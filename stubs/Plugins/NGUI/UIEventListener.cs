// Stand-in for NGUI: replaces NGUI's UIEventListener, which forwards the events NGUI's camera
// sends to an object (OnClick, OnPress...) to delegates set by code.
using UnityEngine;

/// <summary>Event delegates attached to one object; Get adds it when missing.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	/// <summary>The object's listener, added if it has none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
