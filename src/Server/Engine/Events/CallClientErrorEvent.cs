/*
 * Bus message for a call whose reply the client failed to handle. It carries the exception raised
 * and the raw reply, which is empty by default.
 */
using System;
using zaltanix.coreserver.calls;
using Zaltanix.Messaging;

namespace Zaltanix.Server.Engine.Events
{
    public class CallClientErrorEvent : IMessageBusEvent
    {
        public Exception Exception { get; private set; }
        public CallBase Call { get; private set; }
        public string Reply { get; private set; }

        public CallClientErrorEvent(CallBase call, Exception exception, string reply = "")
        {
            Call = call;
            Exception = exception;
            Reply = reply;
        }
    }
}
