// Stand-in for NGUI: replaces NGUI's UIEventListener, which forwards the events NGUI's camera
// sends to an object (OnClick, OnPress...) to delegates set by code.
using UnityEngine;

/// <summary>Event delegates attached to one object; Get adds it when missing.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	/// <summary>Free slot for the caller's data, as in NGUI.</summary>
	public object parameter;

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onPress;
	public BoolDelegate onHover;
	public BoolDelegate onSelect;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }

	/// <summary>The object's listener, added if it has none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
