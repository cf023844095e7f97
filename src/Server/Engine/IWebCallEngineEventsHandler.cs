using Zaltanix.Server.Engine.Events;

namespace Zaltanix.Server.Engine
{
    /// <summary>
    /// Reacts to what the web-call engine publishes on the global bus for each call.
    /// </summary>
    public interface IWebCallEngineEventsHandler
    {
        void OnCallStarted(CallStartedEvent callEvent);
        void OnCallSuccess(CallSuccessEvent callEvent);
        void OnCallClientError(CallClientErrorEvent errorEvent);
        void OnCallClientEmptyResponse(CallClientErrorEvent clientErrorEvent);
        void OnCallClientProxyError(CallClientErrorEvent errorEvent);
        void OnCallServerError(CallServerErrorEvent errorEvent);
    }
}
