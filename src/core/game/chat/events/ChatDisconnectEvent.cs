namespace zaltanix.core.game.chat.events
{
    /// <summary>
    /// The chat lost its connection.
    /// </summary>
    public struct ChatDisconnectEvent : Zaltanix.Messaging.IMessageBusEvent
    {
    }
}
