/*
 * Serializable cost table row: for one hero ability, a list of levels, each with a training time
 * and a gem cost for fast training.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class HeroAbilityCostTableCol  {
	
	public HeroAbilityEnum ability;

    public List<LevelAndCost> levelCostList;
}
[Serializable]
public class LevelAndCost {
	public int level;
	
	public int trainTime;
	
	public int fastTrainCostGems;
}
