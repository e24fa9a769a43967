/*
 * Serializable data pairing an icon texture with a unit type ID and a command name.
 */
using UnityEngine;
using System;


[Serializable]
class IconInfo {
	public Texture texture;
	public int unitType = -1;
	public string cmdName = string.Empty;
}
