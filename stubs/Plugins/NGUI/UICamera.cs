// Stand-in for NGUI: replaces NGUI's UICamera, the component on a UI camera that turns taps into
// OnClick/OnPress messages. Here the host sends those messages itself; this only marks the camera.
using UnityEngine;

/// <summary>Marks a UI camera (found with NGUITools.FindInParents).</summary>
public class UICamera : MonoBehaviour
{
}
