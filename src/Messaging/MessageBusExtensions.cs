namespace Zaltanix.Messaging
{
    /// <summary>
    /// bus.Notify(evt) sends the event under its own type.
    /// </summary>
    public static class MessageBusExtensions
    {
        public static void Notify<T>(this IMessageBus bus, T data) where T : IMessageBusEvent
        {
            bus.Notify<T>(data);
        }
    }
}
