namespace msg.to
{
    /// <summary>
    /// What a LimitedGiftBagEachData gives.
    /// </summary>
    public enum GiftBagType
    {
        AllyCard,
        AllBomb,
        Coin,
        Gems,
        MP,
        Gold,
    }
}
