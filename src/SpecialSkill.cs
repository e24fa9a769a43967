/*
 * Serializable special skill entry: id, name, sprite and atlas.
 */
using UnityEngine;
using System;

[Serializable]
public class SpecialSkill  {

    public int specialSkillID;

    public string specialSkillName;

    public string specialSkillSpriteName;

    public string specialSkillAtlasName;
}
