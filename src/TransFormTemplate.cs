/*
 * Data record for one transform entry: cost type and price, three level numbers, symbol slots with
 * value strings, sprite and atlas taken from its monster, three trans coordinates, unlock level
 * and whether it is compounded.
 */
using System.Collections.Generic;

public class TransFormTemplate
{
	public int id;
	public int monsterID;
	
	public string name;
	public string description;
	
	public string costType;
	public int costPrice;
	public List<int> levelNums = new List<int>(3);
	
	public Symbols Dmg_Symbols;
	public string Dmg_Value;
	public Symbols Dmg_SlotA_Symbols;
	public Symbols Dmg_SlotB_Symbols;
	public Symbols Spd_Symbols;
	public string Spd_Value;
	public Symbols Block_Symbols;
	public string Block_Value;
	
	public string spriteName;
	public string atlasName;
	
	public int level;

    public int unlockLevel;

	public float trans_x;

	public float trans_y;

	public float trans_z;

	public bool isCompounded;
}
