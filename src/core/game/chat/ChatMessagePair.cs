namespace zaltanix.core.game.chat
{
    /// <summary>
    /// A message of a channel with its sender.
    /// </summary>
    public class ChatMessagePair
    {
        public string Sender { get; private set; }
        public IChatMessage Message { get; private set; }

        public ChatMessagePair(string sender, IChatMessage message)
        {
            Sender = sender;
            Message = message;
        }
    }
}
