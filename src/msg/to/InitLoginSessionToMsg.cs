namespace msg.to
{
    /// <summary>
    /// The session server's answer.
    /// </summary>
    public class InitLoginSessionToMsg
    {
        public string session_id;
        public string server_id;
    }
}
