/*
 * Serializable card record, built either from a Card configuration row or by copying another
 * NetCard. The Card constructor also resolves the card's abilities: it asks the
 * CardAndAbilityTable for every link with this card id and turns each link into an Ability through
 * the CardAbilityTable. Both tables come from Configurations, so they must be loaded before that
 * constructor runs.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class NetCard {

    public int cardID;

    public string CardName;

    public CardType type;

    public int attack;

    public int speed;

    public int hp;

    public string spriteName;

    public string atlasName;

    public int modelID;


    public string animationName;

    public float animationEffectTime;

    public List<Ability> abilityList;

    public NetCard()
    {
    }

    public NetCard(Card card)
    {
        // The card type is cast by value into CardType; stats are copied unchanged.
        this.cardID = card.cardId;
        this.CardName = card.cardName;
        this.type = (CardType)card.cardType;
        this.attack = card.attack;
        this.speed = card.speed;
        this.hp = card.hp;

        // A sprite name given as the literal text "null" is replaced by a fixed fallback sprite
        // name.
        if (card.srpiteName.Equals("null"))
        {
            this.spriteName = "card-battle-boss2";
        }
        else
        {
            this.spriteName = card.srpiteName;

        }

        this.atlasName = card.atlasName;
        this.modelID = card.modelID;
        this.animationName = card.animationName;
        this.animationEffectTime = card.animationEfectTime;

        CardAndAbilityTable cardAndAbilityTable = (CardAndAbilityTable)Configurations.Instance.GetTabelByTabelType(ConfigType.CardAndAbilityTable);
        // Each link supplies an ability id and the level this card has it at; the level comes from
        // the link and the other ability fields come from the CardAbilityTable row.
        List<CardAndAbility> cardAndAbilityList = cardAndAbilityTable.GetAllAbilityByCardID(cardID);

        this.abilityList = new List<Ability>();
        foreach (CardAndAbility caa in cardAndAbilityList)
        {
            CardAbilityTable cardAbilityTable = (CardAbilityTable)Configurations.Instance.GetTabelByTabelType(ConfigType.CardAbilityTable);
            CardAbility cardAbility = cardAbilityTable.GetCardAbilityByID(caa.abilityID);

            Ability ability = new Ability();
            ability.type = (AbilityType)cardAbility.type;
            ability.discreption = cardAbility.discreption;
            ability.spriteName = cardAbility.spriteName;
            ability.atlasName = cardAbility.atlasName;
            ability.level = caa.level;

            this.abilityList.Add(ability);

        }
    }

    /// <summary>
    /// Copies the id, name, type, stats and sprite name only; atlasName, modelID and the animation
    /// fields keep their defaults. The new abilityList is a separate list but holds the same
    /// Ability objects, so editing one ability shows on both cards.
    /// </summary>
    public NetCard(NetCard aCard)
    {
        this.cardID = aCard.cardID;

        this.CardName = aCard.CardName;

        this.type = aCard.type;

        this.attack = aCard.attack;

        this.speed = aCard.speed;

        this.hp = aCard.hp;

        this.spriteName = aCard.spriteName;

        abilityList = new List<Ability>();
        foreach (Ability a in aCard.abilityList)
        {
            abilityList.Add(a);
        }
    }
}
