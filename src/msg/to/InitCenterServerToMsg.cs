namespace msg.to
{
    /// <summary>
    /// The center server's answer: where to get a session, an order id and the receipt check.
    /// </summary>
    public class InitCenterServerToMsg
    {
        public string get_session_url;
        public string get_order_id_url;
        public string get_pay_call_url;
    }
}
