namespace msg.to
{
    /// <summary>
    /// One reward of the limited gift bag: a GiftBagType, an item id and a number.
    /// </summary>
    public class LimitedGiftBagEachData
    {
        public int type;
        public int id;
        public int num;
    }
}
