/*
 * Plain record holding a monster id and an integer num.
 */
using UnityEngine;

public class LootMonsterSprite
{
	public int monsterID;
	
	public int num;
}
