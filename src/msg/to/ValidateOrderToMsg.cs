namespace msg.to
{
    /// <summary>
    /// The receipt check's answer: ret 1 is paid; 2, 3 and 4 are refused.
    /// </summary>
    public class ValidateOrderToMsg
    {
        public int ret;
        public string receipt_idx;
        public string product_id;
    }
}
