/*
 * Serializable row mapping a hero ability to its sprite, atlas and atlas path.
 */
using UnityEngine;
using System;

[Serializable]
public class AbilityCol  {

	public HeroAbilityEnum ability;

    public string spriteName;

    public string atlasName;

    public string atlasPath;
}
