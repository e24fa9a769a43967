/*
 * Reads card ability rows through ReadRows into a dictionary keyed by ability id, which
 * GetCardAbilityByID looks up; until LoadTable has run, every lookup returns null.
 */
using System.Collections.Generic;

public class CardAbilityTable : TableBase
{
    private Dictionary<int, CardAbility> allTableDic = new Dictionary<int, CardAbility>();

    /// <summary>
    /// Returns null for an unknown ability id.
    /// </summary>
    public CardAbility GetCardAbilityByID(int abilityID)
    {
        CardAbility ability;
        allTableDic.TryGetValue(abilityID, out ability);
        return ability;
    }

    /// <summary>
    /// Row layout: id, type, description, sprite, atlas.
    /// </summary>
    public override void LoadTable()
    {
        this.tableName = "CardAbilityTable";
        // item is declared outside the row callback so the second lambda, which builds the error
        // text, can read the id of the row being parsed.
        CardAbility item = null;
        ReadRows(vals =>
        {
            item = new CardAbility();
            item.abilityID = int.Parse(vals[0]);
            item.type = int.Parse(vals[1]);
            item.discreption = vals[2];
            item.spriteName = vals[3];
            item.atlasName = vals[4];
            // Dictionary.Add throws on a repeated ability id.
            allTableDic.Add(item.abilityID, item);
        }, line => " has exception Id" + item.abilityID);
    }
}
