namespace zaltanix.core.game.chat.events
{
    /// <summary>
    /// The chat joined its channel.
    /// </summary>
    public struct ChatConnectEvent : Zaltanix.Messaging.IMessageBusEvent
    {
    }
}
