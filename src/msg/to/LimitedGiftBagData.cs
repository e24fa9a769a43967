namespace msg.to
{
    /// <summary>
    /// The limited gift bag's contents, kept as JSON in PlayerPrefs LimitedGiftBagJsonData.
    /// </summary>
    public class LimitedGiftBagData
    {
        public LimitedGiftBagEachData[][] data;
    }
}
