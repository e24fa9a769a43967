using System.Collections.Generic;

/// <summary>
/// What the heroes take into the level chosen on the map: Wukong's transform and the abilities each
/// chosen hero has equipped, at the levels learned.
/// </summary>
public class HeroSkillsManager
{
    /// <summary>
    /// The transform Wukong plays with (0 for none).
    /// </summary>
    public static int WukongTransform = 0;

    /// <summary>
    /// The equipped abilities of the heroes going into the level, by hero id.
    /// </summary>
    public static Dictionary<int, List<AbilityAndLevel>> ingameHeroAbilitys = new Dictionary<int, List<AbilityAndLevel>>();

    /// <summary>
    /// Reads the saved equipment and ability levels of the given heroes; an ability never learned
    /// goes in at level 0.
    /// </summary>
    public static void addHeroAbilitysForIngame(int[] heroIDs)
    {
        ingameHeroAbilitys.Clear();
        DataBaseManager.instance.OpenDB();
        Dictionary<int, int[]> equips = DataBaseManager.instance.ReadHeroHeroEquipStatus();
        Dictionary<int, DataBaseManager.HeroAbilityLevel> levels = DataBaseManager.instance.SelectAbilityLevel();
        DataBaseManager.instance.CloseDB();
        foreach (int heroID in heroIDs)
        {
            List<AbilityAndLevel> abilitys = new List<AbilityAndLevel>();
            if (equips.ContainsKey(heroID))
            {
                foreach (int abilityID in equips[heroID])
                {
                    AbilityAndLevel ability = new AbilityAndLevel();
                    ability.heroAbility = abilityID;
                    ability.abilityLevel = levels.ContainsKey(abilityID) ? levels[abilityID].learnedLevel : 0;
                    abilitys.Add(ability);
                }
            }
            ingameHeroAbilitys[heroID] = abilitys;
        }
    }
}
