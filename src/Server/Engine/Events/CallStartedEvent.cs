/*
 * Bus message announcing that a call has started, carrying only the call itself.
 */
using Zaltanix.Messaging;
using zaltanix.coreserver.calls;
namespace Zaltanix.Server.Engine.Events
{
    public class CallStartedEvent : IMessageBusEvent
    {
        public CallBase Call { get; private set; }

        public CallStartedEvent(CallBase call)
        {
            Call = call;
        }
    }
}
