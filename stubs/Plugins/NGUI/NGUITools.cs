// Stand-in for NGUI: replaces NGUI's NGUITools helpers (finding a component up the tree).
using UnityEngine;

public static class NGUITools
{
	/// <summary>The T on the object itself or on its nearest parent that has one; null if none.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
