/*
 * Result record: win flag, stars, score and kill counts keyed by int.
 */
using UnityEngine;
using System.Collections.Generic;

public class Reward
{
	public Reward(){}
	public bool isWin;
	public int starNum;
	public int score;
	
	public Dictionary<int, int> unitsKillCount;
}
