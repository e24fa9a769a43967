/*
 * String constants naming level map, temple, popup and tower-card drag events, used as event type
 * keys.
 */
using UnityEngine;

public class EventMessage
{
	public EventMessage ()
	{
	}
	
	public const string Message_onEnterLevelMap = "Message_onEnterLevelMap";
	public const string Message_onExitLevelMap = "Message_onExitLevelMap";
	/// <summary>
	/// The value differs from the constant's name, as it does for Message_onOpenPopup, so match on
	/// the constant rather than on a string spelled from its name.
	/// </summary>
	public const string Message_onNewMapLevelUnlock = "Message_onNewMapUnlock";
	
	public const string Message_onEnterTemple = "Message_onEnterTemple";
	public const string Message_onExitTemple = "Message_onExitTemple";
	
	public const string Message_SelectTempleItem = "Message_SelectTempleItem";
	public const string Message_onOpenPopup = "Message_onOpenPopupPanel";
	public const string Message_onClosePopup = "Message_onClosePopup";
	public const string Message_onDragTowerCardBegin = "Message_onDragTowerCardBegin";
	public const string Message_onDragTowerCardEnd = "Message_onDragTowerCardEnd";
}
