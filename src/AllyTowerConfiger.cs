/*
 * Adjusts the loaded unit props for tower building. Each of the tower base's CommandSkills is
 * paired by index with an entry of AllyTowers. That skill is set to spawn the tower at its build
 * cost from the LevelUpAllyTable, and the tower gets its level from TowerLevels. The base's
 * command list is then cut to the paired skills, or removed if none pair.
 */
using System.Collections.Generic;

public class AllyTowerConfiger
{
	private const int towerBaseID = 20000;
	
	public static List<int> AllyTowers = new List<int>(){ 20100, 23500 };
	public static List<int> TowerLevels = new List<int>(){ 2, 2, 2, 2 };

	public static void InitTowers()
	{
		LevelUpAllyTable lvDict = Configurations.Instance.GetTabelByTabelType(ConfigType.LevelUpAllyTable) as LevelUpAllyTable;
		Props props = UnitManager.GetOrigProps(towerBaseID);
		if(!props.HaveProp(UnitProperty.CommandSkills, true))
		{
			OutLog.Instance.LogError("Cannot init towers. TowerBase should have CommandSkills.");
			return;
		}
		int[] builderSkills = props.GetProp<int[]>(UnitProperty.CommandSkills, true);
		// The length is the smaller of the two counts. For example, 2 towers and 5 builder skills
		// keep only 2 commands.
		int[] towerCmds = new int[(AllyTowers.Count <= builderSkills.Length)? AllyTowers.Count : builderSkills.Length];
		for(int i = 0; i < builderSkills.Length && i < AllyTowers.Count; i++)
		{
			Props towerGenSkill = UnitManager.GetOrigProps(builderSkills[i]);
			towerGenSkill.SetProp<int>(UnitProperty.SpawnUnit, AllyTowers[i], false);
			Props towerProps = UnitManager.GetOrigProps(AllyTowers[i]);
			// TowerLevels is read at the same index, so it needs at least as many entries as there
			// are paired towers.
			towerProps.SetProp<int>(UnitProperty.Level, TowerLevels[i], false);
			LevelUpAlly lvTower = lvDict.allTableDic[AllyTowers[i]];
			towerGenSkill.SetProp<float>(UnitProperty.SkillCost, lvTower.curBuildCost, false);
			towerCmds[i] = builderSkills[i];
		}
		// This holds when AllyTowers is empty or the base has no skills.
		if(towerCmds.Length == 0)
			props.RemoveProp(UnitProperty.CommandSkills, false);
		else
			props.SetProp<int[]>(UnitProperty.CommandSkills, towerCmds, false);
	}
}
