/*
 * Bus message for a call the server rejected. It holds the numeric error code, the code's name
 * (resolved at construction with UNKNOWN_ERROR passed as the fallback) and the raw reply.
 */
using Zaltanix.Messaging;
using zaltanix.coreserver.calls;
using zaltanix;

namespace Zaltanix.Server.Engine.Events
{
    public class CallServerErrorEvent : IMessageBusEvent
    {
        public CallBase Call { get; private set; }
        public string ErrorId { get; private set; }
        public int ErrorCode { get; private set; }
        public string Reply { get; private set; }

        public CallServerErrorEvent(CallBase call, int errorCode, string reply = "")
        {
            Call = call;
            ErrorId = ErrorCodesInverse.GetStringFromCode(errorCode, "UNKNOWN_ERROR");
            ErrorCode = errorCode;
            Reply = reply;
        }
    }
}
