namespace zaltanix.coreserver.models
{
    /// <summary>
    /// A message of the inbox and when it expires (unix seconds).
    /// </summary>
    public class Message
    {
        public string id;
        public int expiration;
    }
}
