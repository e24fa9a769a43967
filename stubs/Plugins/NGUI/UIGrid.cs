// Stand-in for NGUI: replaces NGUI's UIGrid: lays its children out in cells, in a row or a column.
using UnityEngine;

/// <summary>Places the active children in one row, cellWidth apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	void Start() { Reposition(); }

	/// <summary>Moves every active child to its cell; keeps each child's z.</summary>
	public void Reposition()
	{
		Transform t = transform;
		int x = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(cellWidth * x, 0f, child.localPosition.z);
			++x;
		}
	}
}
