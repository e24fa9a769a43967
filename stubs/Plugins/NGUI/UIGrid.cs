// Stand-in for NGUI: replaces NGUI's UIGrid: lays its children out in cells, in a row or a column.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Places children at cellWidth/cellHeight steps, maxPerLine per line (0: one line).</summary>
public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Inactive children are left out of the layout.</summary>
	public bool hideInactive = true;
	public OnReposition onReposition;

	bool mReposition;

	/// <summary>Set to lay the grid out again on the next Update.</summary>
	public bool repositionNow { set { mReposition = value; } }

	void Start() { Reposition(); }

	void Update()
	{
		if (!mReposition) return;
		mReposition = false;
		Reposition();
	}

	/// <summary>The children to lay out, in layout order.</summary>
	public List<Transform> GetChildList()
	{
		Transform t = transform;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
		}
		if (sorting == Sorting.Alphabetic) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return children;
	}

	/// <summary>Moves every child to its cell; keeps each child's z.</summary>
	public void Reposition()
	{
		int x = 0;
		int y = 0;
		foreach (Transform child in GetChildList())
		{
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (onReposition != null) onReposition();
	}
}
