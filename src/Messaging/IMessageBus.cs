using System;

namespace Zaltanix.Messaging
{
    /// <summary>
    /// Publish and subscribe by event type: handlers subscribed with Subscribe&lt;T&gt; receive what
    /// Notify&lt;T&gt; sends with the same T.
    /// </summary>
    public interface IMessageBus : IDisposable
    {
        void ClearAll();
        void Notify<T>(IMessageBusEvent data);
        void Subscribe<T>(Action<IMessageBusEvent> handlerToAdd);
        void UnSubscribe<T>(Action<IMessageBusEvent> handlerToRemove);
    }
}
