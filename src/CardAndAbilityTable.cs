using System.Collections.Generic;

public class CardAndAbilityTable : TableBase
{
    private List<CardAndAbility> allTableList = new List<CardAndAbility>();

    /// <summary>
    /// The card's abilities in table order; empty for a card with none.
    /// </summary>
    public List<CardAndAbility> GetAllAbilityByCardID(int cardID)
    {
        return allTableList.FindAll(caa => caa.cardID == cardID);
    }

    /// <summary>
    /// Row layout: card id, ability id, level.
    /// </summary>
    public override void LoadTable()
    {
        this.tableName = "CardAndAbilityTable";
        ReadRows(vals =>
        {
            CardAndAbility item = new CardAndAbility();
            item.cardID = int.Parse(vals[0]);
            item.abilityID = int.Parse(vals[1]);
            item.level = int.Parse(vals[2]);
            allTableList.Add(item);
        }, line => " has exception at line " + line);
    }
}
