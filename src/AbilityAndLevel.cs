/*
 * Serializable pair linking a hero ability number to its level.
 */
using UnityEngine;
using System;

[Serializable]
public class AbilityAndLevel  {

    public int heroAbility;

    public int abilityLevel;
}
