// Stand-in for NGUI: replaces NGUI's UIAtlas. Atlases are art: this one only has a name.
using UnityEngine;

/// <summary>A sprite atlas; only its name (from Object) is kept.</summary>
public class UIAtlas : MonoBehaviour
{
}
