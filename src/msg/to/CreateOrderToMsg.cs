namespace msg.to
{
    /// <summary>
    /// A new order from the order server.
    /// </summary>
    public class CreateOrderToMsg
    {
        public string order_id;
    }
}
