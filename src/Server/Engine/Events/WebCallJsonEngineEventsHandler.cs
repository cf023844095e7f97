/*
 * Turns server-call lifecycle messages from the global bus into analytics events. Initialize
 * subscribes four private handlers, one per call event type, and Dispose removes the same four, so
 * the two are meant to run as a pair. Each private handler casts the message and drops anything of
 * another type. Server errors split into connection errors and other codes; client errors split
 * into empty, HTML and other replies. The public handlers derive a command name and send a design
 * event, plus an error event for failures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix;
using zaltanix.coreserver.calls;
using zaltanix.json;
using zaltanix.rest;
using zaltanix.rest.reply;
using Zaltanix.Frameworks.Assertion.Systems;
using Zaltanix.Core.Analytics;
using Zaltanix.Frameworks.UIManagement;

namespace Zaltanix.Server.Engine.Events
{
    public class WebCallJsonEngineEventsHandler : IWebCallEngineEventsHandler, Zenject.IInitializable, IDisposable
    {
        private readonly IMessageBusGlobalSubscriber _messageBus;
        private readonly IAnalyticsProvider _analyticsProvider;
        private readonly IJsonSystem _jsonSystem;
        private readonly IAssertionSystem _assertion;

        public WebCallJsonEngineEventsHandler(IMessageBusGlobalSubscriber messageBus,
            IAnalyticsProvider analyticsProvider, 
            IJsonSystem jsonSystem,
            IAssertionSystem assertionSystem)
        {
            _messageBus = messageBus;
            _analyticsProvider = analyticsProvider;
            _jsonSystem = jsonSystem;
            _assertion = assertionSystem;
        }

        #region Initializable implementation
        public void Initialize()
        {
            // These are the same method groups Dispose removes. Delegates made from one method on
            // one instance compare equal, so unsubscribing matches these subscriptions.
            _messageBus.SubscribeToGlobalBus<CallStartedEvent>(OnCallStatedEvent);
            _messageBus.SubscribeToGlobalBus<CallSuccessEvent>(OnCallSuccessEvent);
            _messageBus.SubscribeToGlobalBus<CallServerErrorEvent>(OnServerErrorEvent);
            _messageBus.SubscribeToGlobalBus<CallClientErrorEvent>(OnClientErrorEvent);
        }

        public void Dispose()
        {
            _messageBus.UnSubscribeFromGlobalBus<CallStartedEvent>(OnCallStatedEvent);
            _messageBus.UnSubscribeFromGlobalBus<CallSuccessEvent>(OnCallSuccessEvent);
            _messageBus.UnSubscribeFromGlobalBus<CallServerErrorEvent>(OnServerErrorEvent);
            _messageBus.UnSubscribeFromGlobalBus<CallClientErrorEvent>(OnClientErrorEvent);
        }
        #endregion Initializable implementation

        #region IEngineEventsHandler implementation
        /// <summary>
        /// The call's parameters are serialized to JSON and sent as the Sent payload of a Started
        /// design event.
        /// </summary>
        public void OnCallStarted(CallStartedEvent callEvent)
        {
            var json = _jsonSystem.SerializeObject(callEvent.Call.callParameters);
            var sent = new Dictionary<string, string>() { { "Sent", json } };
            var tags = new string[] { "Server", "Calls", "Started"};

            // Slashes become underscores, the text is upper-cased, and one leading underscore is
            // dropped, so "/user/login" becomes "USER_LOGIN". An empty command throws at the index
            // check.
            var cleanCommand = callEvent.Call.command.Replace("/", "_").ToUpper();
            if (cleanCommand[0] == '_')
            {
                cleanCommand = cleanCommand.Substring(1);
            }
            var analyticsEvent = new DesignEvent(cleanCommand, sent, tags);
            _analyticsProvider.SendEvent(analyticsEvent);
        }

        public void OnCallSuccess(CallSuccessEvent callEvent)
        {
            // Only the reply text is reported, under Received with Success tags; the call
            // parameters are not sent again.
            var reply = new Dictionary<string, string>() { { "Received", callEvent.Reply } };
            var tags = new string[] { "Server", "Calls", "Success" };

            var cleanCommand = callEvent.Call.command.Replace("/", "_").ToUpper();
            if (cleanCommand[0] == '_')
            {
                cleanCommand = cleanCommand.Substring(1);
            }
            var analyticsEvent = new DesignEvent(cleanCommand, reply, tags);
            _analyticsProvider.SendEvent(analyticsEvent);
        }

        public void OnCallClientError(CallClientErrorEvent errorEvent)
        {
            // Sends a critical error event with the exception message, stack trace and reply. Its
            // id uses the raw command, slashes included, while the design event below uses the
            // cleaned name.
            var exceptionMessage = string.Format("Client failed to process reply for call {0}.\nException:{1}\nStack Trace:\n{2}\nReply:\n{3}",
                errorEvent.Call.command, errorEvent.Exception.Message, errorEvent.Exception.StackTrace, errorEvent.Reply);
            var analyticsError = new ErrorEvent("CLIENT_ERROR_" + errorEvent.Call.command, ErrorEvent.ESeverity.Critical, exceptionMessage);
            _analyticsProvider.SendEvent(analyticsError);

            var received = new Dictionary<string, string>() { { "Received", errorEvent.Reply }};
            var tags = new string[] { "Server", "Calls", "Client Critical Failure"};
            var cleanCommand = errorEvent.Call.command.Replace("/", "_").ToUpper();
            if (cleanCommand[0] == '_')
            {
                cleanCommand = cleanCommand.Substring(1);
            }
            var analyticsEvent = new DesignEvent(cleanCommand, received, tags);
            _analyticsProvider.SendEvent(analyticsEvent);
        }

        /// <summary>
        /// Called from OnClientErrorEvent when the reply is null or empty. Sends a debug error
        /// event and a design event whose name is upper-cased with slashes replaced. Unlike the
        /// other handlers, it keeps a leading underscore.
        /// </summary>
        public void OnCallClientEmptyResponse(CallClientErrorEvent clientErrorEvent)
        {
            var errorMessage = string.Format("Client failed to process reply for call {0}. Empty reply received.", clientErrorEvent.Call.command);
            var analyticsEvent = new ErrorEvent("CLIENT_EMPTY_REPLY_ERROR_" + clientErrorEvent.Call.command, ErrorEvent.ESeverity.Debug, errorMessage);
            _analyticsProvider.SendEvent(analyticsEvent);

            var received = new Dictionary<string, string>() { { "Received", clientErrorEvent.Reply } };
            var tags = new string[] { "Server", "Calls", "Client Empty Reply" };
            var analyticsDesignEvent = new DesignEvent(clientErrorEvent.Call.command.Replace("/", "_").ToUpper(), received, tags);
            _analyticsProvider.SendEvent(analyticsDesignEvent);
        }

        /// <summary>
        /// Called for replies containing an HTML tag. The error event has debug severity and a
        /// fixed message, and the reply is still sent in the design event.
        /// </summary>
        public void OnCallClientProxyError(CallClientErrorEvent errorEvent)
        {
            var errorMessage = string.Format("Client failed to connect with server to send a call due to a proxy.");
            var analyticsError = new ErrorEvent("CLIENT_PROXY_ERROR_" + errorEvent.Call.command, ErrorEvent.ESeverity.Debug, errorMessage);
            _analyticsProvider.SendEvent(analyticsError);

            var received = new Dictionary<string, string>() { { "Received", errorEvent.Reply } };
            var tags = new string[] { "Server", "Calls", "Client Proxy Failure"};
            var cleanCommand = errorEvent.Call.command.Replace("/", "_").ToUpper();
            if (cleanCommand[0] == '_')
            {
                cleanCommand = cleanCommand.Substring(1);
            }
            var analyticsEvent = new DesignEvent(cleanCommand, received, tags);
            _analyticsProvider.SendEvent(analyticsEvent);
        }

        public void OnCallServerError(CallServerErrorEvent errorEvent)
        {
            // The raw code is cast to the enum. The listed codes return without any analytics, and
            // a code with no matching enum member falls to the default branch.
            var serverError = (ECallServerError)errorEvent.ErrorCode;
            switch (serverError)
            {
                case ECallServerError.None:
                case ECallServerError.BuildingsNone:
                case ECallServerError.ItemsNone:
                case ECallServerError.SkillsNone:
                case ECallServerError.InventoryNone:
                case ECallServerError.CharacterNone:
                case ECallServerError.CombatLogNone:
                case ECallServerError.ClanNone:
                case ECallServerError.SocialNetworkLinkNone:
                case ECallServerError.SocialNetworkLinkAlreadyExists:
                case ECallServerError.SocialNetworkLinkDoesNotExist:
                case ECallServerError.ZombiesRoomNone:
                case ECallServerError.ZombiesImprovementNone:
                case ECallServerError.ZombiesBattleNone:
                case ECallServerError.ZombiesSquadNone:
                case ECallServerError.ZombiesPveNone:
                case ECallServerError.KillshowCardsNone:
                    return;
                default:
                    var errorMessage = string.Format("Server call {0} failed with error {1}.", errorEvent.Call.command, errorEvent.ErrorId);
                    var cleanCommand = errorEvent.Call.command.Replace("/", "_").ToUpper();
                    if (cleanCommand[0] == '_')
                    {
                        cleanCommand = cleanCommand.Substring(1);
                    }
                    // Checks the code against 0 in EErrorMode.OnFalse, so any nonzero code
                    // reaching here goes to the assertion system with the message above. The
                    // design event is named by the error string, or "Unknown" if none is found,
                    // and carries the cleaned command as a fourth tag.
                    _assertion.IsEqual(0, errorEvent.ErrorCode, errorMessage, EErrorMode.OnFalse);

                    var eventReply = new Dictionary<string, string>() { { "Received", errorEvent.Reply } };
                    var tags = new string[] { "Server", "Calls", "Server Failure", cleanCommand };
                    var analyticsEvent = new DesignEvent(ErrorCodesInverse.GetStringFromCode(errorEvent.ErrorCode, "Unknown"), eventReply, tags);
                    _analyticsProvider.SendEvent(analyticsEvent);
                    break;
            }
        }
        #endregion IEngineEventsHandler implementation

        /// <summary>
        /// Connection errors are diverted before the code switch, so they never reach the assertion
        /// or the skip list.
        /// </summary>
        private void OnServerErrorEvent(IMessageBusEvent messageBusEvent)
        {
            var serverErrorEvent = messageBusEvent as CallServerErrorEvent;
            if (serverErrorEvent == null)
            {
                return;
            }

            if (serverErrorEvent.ErrorCode == ErrorCodes.ConnectionError)
            {
                OnConnectionError(serverErrorEvent);
                return;
            }

            OnCallServerError(serverErrorEvent);
        }

        private void OnConnectionError(CallServerErrorEvent serverErrorEvent)
        {
            // Only slashes are replaced here, with no upper-casing or underscore trimming, and the
            // design event carries no payload.
            var cleanCommand = serverErrorEvent.Call.command.Replace("/", "_");
            var errorMessage = string.Format("Failed to send call {0} to the server due to connection problems.", serverErrorEvent.Call.command);
            var analyticsEvent = new ErrorEvent("CONNECTION_ERROR_" + cleanCommand, ErrorEvent.ESeverity.Debug, errorMessage);
            _analyticsProvider.SendEvent(analyticsEvent);

            var tags = new string[] { "Server", "Calls", "Connection Error" };
            var designAnalyticsEvent = new DesignEvent(cleanCommand, null, tags);
            _analyticsProvider.SendEvent(designAnalyticsEvent);
        }

        private void OnClientErrorEvent(IMessageBusEvent messageBusEvent)
        {
            var clientErrorEvent = messageBusEvent as CallClientErrorEvent;
            if (clientErrorEvent == null)
            {
                return;
            }

            // Only the all-lower and all-upper spellings of the tag match. The branches below test
            // for an empty reply first; any other non-HTML reply counts as a processing error.
            bool isProxyError = clientErrorEvent.Reply.Contains("<html") || clientErrorEvent.Reply.Contains("<HTML");
            if (string.IsNullOrEmpty(clientErrorEvent.Reply))
            {
                OnCallClientEmptyResponse(clientErrorEvent);
                return;
            }
            else if (isProxyError)
            {
                OnCallClientProxyError(clientErrorEvent);
                return;
            }
            OnCallClientError(clientErrorEvent);
        }

        /// <summary>
        /// Like the other bus handlers, returns silently on a message of another type before
        /// delegating to the public handler.
        /// </summary>
        private void OnCallStatedEvent(IMessageBusEvent messageBusEvent)
        {
            var serverEvent = messageBusEvent as CallStartedEvent;
            if (serverEvent == null)
            {
                return;
            }
            OnCallStarted(serverEvent);
        }

        private void OnCallSuccessEvent(IMessageBusEvent messageBusEvent)
        {
            var serverEvent = messageBusEvent as CallSuccessEvent;
            if (serverEvent == null)
            {
                return;
            }
            OnCallSuccess(serverEvent);
        }
    }
}
