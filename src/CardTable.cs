using System.Collections.Generic;

public class CardTable : TableBase
{
    private Dictionary<int, Card> allTableDic = new Dictionary<int, Card>();

    /// <summary>
    /// Returns null for an unknown card id.
    /// </summary>
    public Card GetCardByTableID(int cardId)
    {
        Card card;
        allTableDic.TryGetValue(cardId, out card);
        return card;
    }

    /// <summary>
    /// Row layout: id, name, type, attack, speed, hp, sprite, atlas, model id, animation, effect time.
    /// </summary>
    public override void LoadTable()
    {
        this.tableName = "CardTable";
        Card item = null;
        ReadRows(vals =>
        {
            item = new Card();
            item.cardId = int.Parse(vals[0]);
            item.cardName = vals[1];
            item.cardType = int.Parse(vals[2]);
            item.attack = int.Parse(vals[3]);
            item.speed = int.Parse(vals[4]);
            item.hp = int.Parse(vals[5]);
            item.srpiteName = vals[6];
            item.atlasName = vals[7];
            item.modelID = int.Parse(vals[8]);
            item.animationName = vals[9];
            item.animationEfectTime = float.Parse(vals[10], System.Globalization.CultureInfo.InvariantCulture);
            allTableDic.Add(item.cardId, item);
        }, line => " has exception Id" + item.cardId);
    }
}
