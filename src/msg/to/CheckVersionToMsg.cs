namespace msg.to
{
    /// <summary>
    /// The version check's answer: ret 1 update (update_level 0 optional, otherwise forced), 2 a
    /// notice, 3 all is well, 4 maintenance; url is the update page.
    /// </summary>
    public class CheckVersionToMsg
    {
        public string url;
        public string title;
        public string desc;
        public int ret;
        public int update_level;
    }
}
