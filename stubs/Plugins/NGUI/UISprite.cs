// Stand-in for NGUI: replaces NGUI's UISprite. Keeps the sprite's name and atlas; nothing is drawn.
using UnityEngine;

/// <summary>A widget showing one sprite of an atlas.</summary>
public class UISprite : UIWidget
{
	[SerializeField] protected string mSpriteName = "";
	// Not serialized: the host wires null serialized Component fields to child objects.
	protected UIAtlas mAtlas;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}
}
