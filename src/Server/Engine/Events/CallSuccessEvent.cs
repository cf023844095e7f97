/*
 * Bus message for a call that succeeded, carrying the call and its raw reply, which is empty by
 * default.
 */
using Zaltanix.Messaging;
using zaltanix.coreserver.calls;

namespace Zaltanix.Server.Engine.Events
{
    public class CallSuccessEvent : IMessageBusEvent
    {
        public CallBase Call { get; private set; }
        public string Reply { get; private set; }

        public CallSuccessEvent(CallBase call, string reply = "" )
        {
            Call = call;
            Reply = reply;
        }
    }
}
