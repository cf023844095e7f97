namespace Zaltanix.Messaging
{
    /// <summary>
    /// Marker of the events that travel on an IMessageBus.
    /// </summary>
    public interface IMessageBusEvent
    {
    }
}
