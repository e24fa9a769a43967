// Stand-in for NGUI: replaces NGUI's NGUITools helpers (finding a component up the tree, adding
// children).
using UnityEngine;

public static class NGUITools
{
	/// <summary>The T on the object itself or on its nearest parent that has one; null if none.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		return FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>A new empty object under parent, at its origin with unit scale.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Place(parent, go);
		return go;
	}

	/// <summary>A copy of the prefab under parent, at its origin with unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null) Place(parent, go);
		return go;
	}

	static void Place(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}
