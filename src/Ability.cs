/*
 * Serializable record of one card ability: type, description, sprite, atlas and level.
 */
using System;

[Serializable]
public class Ability
{
    public AbilityType type;

    public string discreption;

    public string spriteName;

    public string atlasName;

    public int level;
}
