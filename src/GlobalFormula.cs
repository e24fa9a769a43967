/// <summary>
/// Formulas shared by several tables.
/// </summary>
public class GlobalFormula
{
    /// <summary>
    /// Orbs it takes to build an ally in battle: the base cost, plus 10 per rarity step, 1 per level
    /// and 5 per star above the first. Base 20, level 3, star 2, rarity 2 gives 20+10+2+5 = 37.
    /// </summary>
    public static int CalcAllyBuildCostOrbNum(int baseCost, int level, int star, int rarity)
    {
        return baseCost + (rarity - 1) * 10 + (level - 1) + (star - 1) * 5;
    }
}
