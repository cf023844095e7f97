/*
 * Runs the game's chat session on a Photon Chat client. A LoginOkEvent on the message bus triggers
 * Connect, Update pumps the client, and the IChatClientListener callbacks drive the session from
 * there. OnConnected subscribes to the chatRegion channel, OnDisconnected starts the Reconnect
 * coroutine while reconnection is wanted, and both report to the bus. Outgoing messages are
 * serialized to JSON, published to Photon, stored in a per-channel history and posted to the game
 * server. Incoming and server-fetched messages are decoded into the same history, which keeps the
 * newest message first and is capped by max_history_messages, and are then announced with
 * ChatMessageReceivedEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Frameworks.Clans.Systems;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.core.game.chat.events;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.chat;
using zaltanix.coreserver.controllers;
using zaltanix.core.game.chat;
using zaltanix.core.model.character;
using zaltanix.json;
using zaltanix.kernel;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using UnityEngine;
using Zenject;
using Zaltanix.Core.Game.Base.Warehouses;

namespace zaltanix.core.game.chat
{
    public class ChatController : MonoBehaviour, IChatClientListener, IInitializable, IDisposable
    {
        /// <summary>
        /// True from OnConnected until OnDisconnected fires or Connect starts a new session.
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// One stored chat entry, which keeps the exact JSON text next to its decoded object.
        /// </summary>
        public class MessagesHistoryModel
        {
            public string EncodedMessage;
            public IChatMessage DecodedMessage;

            public MessagesHistoryModel (string encodedMessage, IChatMessage decodedMessage)
            {
                EncodedMessage = encodedMessage;
                DecodedMessage = decodedMessage;
            }
        }
        
        [Inject]
        protected ChatSettings _chatSettings;
        
        [Inject]
        protected UserController _userController;
        
        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;
        
        [Inject]
        private IWarehouse<Character> _characterWarehouse;

        [Inject]
        private IJsonSystem _json;

        [Inject]
        private ChatMessageFactory _chatMessageFactory;

        [Inject]
        private ServerTimeController _serverTime;

        [Inject]
        private IGameStaticModel _gameStaticModel;

        [Inject]
        private CallFactory _callFactory;
        
        [Inject]
        private ClanSystem _clanSystem;
        
        /// <summary>
        /// Kept in a field so UnSubscribeToEvents can pass the same delegate instance that was
        /// subscribed.
        /// </summary>
        private Action<IMessageBusEvent> _onLoginOk;

        /// <summary>
        /// Maps a channel name to its history list. Index 0 is the newest message, and
        /// AddMessageToHistory drops entries from the end to stay within the cap.
        /// </summary>
        private readonly Dictionary<string, List<MessagesHistoryModel>> _messagesHistory =
            new Dictionary<string, List<MessagesHistoryModel>>();

        /// <summary>
        /// Reset by Connect; OnGetMessages uses it to drop the first batch it receives in each
        /// session.
        /// </summary>
        private bool _firstMessageLoadDone = false;
        
        public string chatRegion;

        private ChatClient _chatClient;
        
        private Character _user;

        /// <summary>
        /// Whether a dropped connection should be retried. Connect sets it; Disconnect,
        /// OnApplicationQuit and the Reconnect timeout clear it.
        /// </summary>
        private bool _reconnect;
        /// <summary>
        /// Non-null while a Reconnect coroutine runs, which keeps OnDisconnected from starting a
        /// second one.
        /// </summary>
        private Coroutine _reconnectCoroutine;

        public void Initialize()
        {
            SubscribeToEvents();
        }

        public void Dispose()
        {
            // After this, LoginOkEvent no longer triggers Connect until SubscribeToEvents runs
            // again. The Photon connection itself is left as it is.
            UnSubscribeToEvents();
            _messagesHistory.Clear();
        }

        public void SubscribeToEvents()
        {
            _onLoginOk = (e) =>
            {
                Connect();
            };

            _messageBus.Subscribe<LoginOkEvent>(_onLoginOk);
        }

        public void UnSubscribeToEvents()
        {
            _messageBus.UnSubscribe<LoginOkEvent>(_onLoginOk);
        }

        public void Connect()
        {
            // Each call builds a fresh client, so any earlier client object is replaced rather
            // than reused.
            _chatClient = new ChatClient(this, ConnectionProtocol.Udp);

            // The local player's character supplies the Level stamped on outgoing messages.
            _user = _characterWarehouse.Find("MAIN_PLAYER-" + _userController.GetIdUser());
            AuthenticationValues authValues = new AuthenticationValues
            {
                UserId = _userController.GetNick()
            };

            IsConnected = false;
            _firstMessageLoadDone = false;
            _reconnect = true;
            // The app version sent to Photon gets an environment suffix. The editor and debug
            // builds use "_development" and release builds use "_production", so "1.2" becomes
            // "1.2_production" in a release build.
            string version = _chatSettings.ProtocolVersion;
            
            if (Application.isEditor)
                version += "_development";
            else if (Debug.isDebugBuild)
                version += "_development";
            else
                version += "_production";
            
            _chatClient.Connect(_chatSettings.AppId, version, authValues);
        }

        public void Disconnect()
        {
            // Cleared first so the OnDisconnected callback that follows does not start a
            // reconnect.
            _reconnect = false;
            if(_chatClient != null)
                _chatClient.Disconnect();
        }

        /// <summary>
        /// Publishes to the current chatRegion channel.
        /// </summary>
        public bool PublishMessage(string message)
        {
            return PublishMessage(message, chatRegion);
        }

        /// <summary>
        /// Returns false, and sends nothing, when the text fails ValidateMessage. Otherwise the
        /// message goes out to Photon, is added to local history at once and is posted to the game
        /// server, and true is returned without waiting for either.
        /// </summary>
        public bool PublishMessage(string message, string channel)
        {
            if (!ValidateMessage(message))
                return false;

            // Connect may have run before the main player's character was in the warehouse, so the
            // lookup is retried here.
            if (_user == null)
            {
                _user = _characterWarehouse.Find("MAIN_PLAYER-" + _userController.GetIdUser());
            }
            
            IChatMessage messageObject = _chatMessageFactory.Create();
            messageObject.SenderId = _userController.GetNick();
            messageObject.MessageText = message;
            messageObject.Elo = _userController.GetElo();
            messageObject.Level = _user.Level;

            // Non-members send an empty ClanId rather than null.
            if (_clanSystem.IsMember())
                messageObject.ClanId = _userController.View.Model.clanName;
            else
                messageObject.ClanId = String.Empty;
            
            messageObject.TimeStamp = _serverTime.GetServerTimestamp();
            
            string serializedMessage = EncodeMessage(messageObject);
            _chatClient.PublishMessage(channel, serializedMessage, false);
            // Stored here because OnGetMessages skips messages whose sender is this user's nick,
            // so the echoed copy is not added a second time.
            AddMessageToHistory(channel, serializedMessage, messageObject);
            
            SendMessageToServer(channel, serializedMessage);

            return true;
        }

        private bool ValidateMessage(string message)
        {
            // Accepts 1 to MaxMessageLength characters. With the default of 140, an empty string
            // and a 141-character string are both rejected.
            if (message.Length > _chatSettings.MaxMessageLength || message.Length < 1)
                return false;

            return true;
        }

        public Dictionary<string, IChatMessage> GetLastMessage()
        {
            return GetLastMessage(chatRegion);
        }

        /// <summary>
        /// Returns at most one entry: the channel's newest message, keyed by its sender. A channel
        /// with no history gives an empty dictionary.
        /// </summary>
        public Dictionary<string, IChatMessage> GetLastMessage(string channel)
        {
            Dictionary<string, IChatMessage> lastMessage = new Dictionary<string, IChatMessage>();
            List<MessagesHistoryModel> messagesHistoryModels = GetMessageHistory(channel);
            
            if (messagesHistoryModels != null && messagesHistoryModels.Count > 0)
            {
                IChatMessage messageObject = messagesHistoryModels[0].DecodedMessage;
                lastMessage.Add(messageObject.SenderId, messageObject);
            }
            
            return lastMessage;
        }

        public List<ChatMessagePair> GetMessages()
        {
            return GetChannelMessages(chatRegion);
        }
        
        /// <summary>
        /// Lists the channel's stored messages newest first, each paired with its sender id; an
        /// unknown channel gives an empty list.
        /// </summary>
        public List<ChatMessagePair> GetChannelMessages(string channel)
        { 
            List<ChatMessagePair> messageList = new List<ChatMessagePair>();

            var messagesHistoryModels = GetMessageHistory(channel);

            if (messagesHistoryModels != null)
            {
                foreach (MessagesHistoryModel model in messagesHistoryModels)
                {
                    messageList.Add(new ChatMessagePair(model.DecodedMessage.SenderId, model.DecodedMessage));
                }
            }

            return messageList;
        }

        /// <summary>
        /// Looks only in the client's public channels and returns null when the channel is not
        /// subscribed.
        /// </summary>
        public ChatChannel GetChannel(string channel)
        {
            ChatChannel chatChannel = null;
            _chatClient.PublicChannels.TryGetValue(channel, out chatChannel);
            return chatChannel;
        }

        /// <summary>
        /// Returns the live list, not a copy, or null for a channel that has never had a message
        /// stored.
        /// </summary>
        public List<MessagesHistoryModel> GetMessageHistory(string channel)
        {
            if (!_messagesHistory.ContainsKey(channel))
                return null;
            
            return _messagesHistory[channel];
        }

        private void AddMessageToHistory(string channel, string encodedMessage, IChatMessage decodedMessage)
        {
            List<MessagesHistoryModel> messageList;
            if (!_messagesHistory.ContainsKey(channel))
            {
                messageList = new List<MessagesHistoryModel>();
                _messagesHistory.Add(channel, messageList);
            }
            else
            {
                messageList = _messagesHistory[channel];
            }

            // When the list is full, the oldest entry at the end is removed before the new one
            // goes in at index 0. With a cap of 50 and 50 stored, entry 49 is dropped and the
            // count stays at 50.
            ConfigurationStaticModel config = _gameStaticModel.GetConfiguration();
            
            if (messageList.Count >= config.max_history_messages)
            {
                int lastIndex = messageList.Count - 1;
                messageList.RemoveAt(lastIndex);
            }
            
            messageList.Insert(0, new MessagesHistoryModel(encodedMessage, decodedMessage));
        }
        
        /// <summary>
        /// Both outcomes are only logged; a failed server post does not undo the Photon publish or
        /// the history entry.
        /// </summary>
        private void SendMessageToServer(string channel, string message)
        {
            CallAddMessage call = _callFactory.Create<CallAddMessage>();
            call.message = message;
            call.channel = channel;
            call.Call(callObject =>
            {
                Debug.Log("PHOTON CHAT: Message sent to the server.");
            }, callObject =>
            {
                Debug.Log("PHOTON CHAT: Error sending message to the server");
            });
        }
        
        /// <summary>
        /// Runs asynchronously: the history is stored and announced from the success callback.
        /// </summary>
        public void GetChatHistoryFromServer(string channel)
        {
            CallGetHistory call = _callFactory.Create<CallGetHistory>();
            call.channel = channel;
            call.Call(callObject =>
            {
                ProcessMessageHistory(channel, call.chat_history);
            }, callObject =>
            {
                Debug.Log("PHOTON CHAT: Error retrieving chat history from the server");
            });
        }

        private string EncodeMessage(IChatMessage message)
        {
            return _json.SerializeObject(message);
        }

        /// <summary>
        /// Accepts any object and uses its ToString as JSON to fill a new factory-made message.
        /// </summary>
        private IChatMessage DecodeMessage(object message)
        {
            string jsonMessage = message.ToString();
            IChatMessage deserMessage = _chatMessageFactory.Create();
            _json.PopulateObject(jsonMessage, deserMessage);
            return deserMessage;
        }

        /// <summary>
        /// Polls every ReconnectTime seconds while reconnection is wanted and the client is not
        /// connected, calling Connect whenever the client reports Disconnected. Once more than
        /// ReconnectTimeout seconds have passed since the start, it clears _reconnect and ends.
        /// With the defaults of 1 and 60, that is about 60 polls.
        /// </summary>
        private IEnumerator Reconnect()
        {
            float startTime = Time.time;

            while(_reconnect && _chatClient.State != ChatState.ConnectedToFrontEnd)
            {
                if(_chatClient.State == ChatState.Disconnected)
                {
                    Connect();
                }
                
                yield return new WaitForSeconds(_chatSettings.ReconnectTime);

                if (Time.time - startTime > _chatSettings.ReconnectTimeout)
                {
                    _reconnect = false;
                }
            }

            // Cleared so that a later OnDisconnected can start a new attempt.
            _reconnectCoroutine = null;
            yield return null;
        }
        
        void Update()
        {
            // Service must run every frame for the Photon client to send, receive and raise its
            // listener callbacks.
            if (_chatClient != null)
                _chatClient.Service();
        }

        /// <summary>
        /// Stops retrying before disconnecting, so the disconnect callback cannot start a new
        /// coroutine.
        /// </summary>
        void OnApplicationQuit()
        {
            _reconnect = false;
            
            if (_reconnectCoroutine != null)
            {
                StopCoroutine(_reconnectCoroutine);
                _reconnectCoroutine = null;
            }

            if(_chatClient != null)
                _chatClient.Disconnect();
            
            UnSubscribeToEvents();
        }

        public void SubscribeToChannel(string channel)
        {
            SubscribeToChannel(channel, 0);
        }

        public void SubscribeToChannels(string[] channels)
        {
            SubscribeToChannels(channels, 0);
        }

        public void SubscribeToChannel(string channel, int history)
        {
            SubscribeToChannels(new string[] {channel}, history);
        }

        /// <summary>
        /// history is how many earlier messages Photon should send for each channel on subscribing;
        /// 0 asks for none.
        /// </summary>
        public void SubscribeToChannels(string[] channels, int history)
        {
            _chatClient.Subscribe(channels, history);
        }

        public void UnsubscribeToChannel(string channel)
        {
            _chatClient.Unsubscribe(new string[] {channel});
        }

        public void UnsubscribeToChannel(string[] channels)
        {
            _chatClient.Unsubscribe(channels);
        }
        
        #region IChatClientListener

        public void DebugReturn(DebugLevel level, string message)
        {
            Debug.Log("PHOTON CHAT: " + message);
        }

        public void OnChatStateChange(ChatState state)
        {
            Debug.Log("PHOTON CHAT: Chat State Change: " + state);
        }

        /// <summary>
        /// Stops any running retry, then subscribes to chatRegion and asks for up to
        /// max_history_messages earlier messages.
        /// </summary>
        public void OnConnected()
        {
            IsConnected = true;
            
            if (_reconnectCoroutine != null)
            {
                StopCoroutine(_reconnectCoroutine);
                _reconnectCoroutine = null;
            }
            
            Debug.Log("PHOTON CHAT: Chat connected");

            ConfigurationStaticModel config = _gameStaticModel.GetConfiguration();
            SubscribeToChannel(chatRegion, config.max_history_messages);
        }

        /// <summary>
        /// Always announces ChatDisconnectEvent. It starts a reconnect only when _reconnect is set
        /// and no retry is already running.
        /// </summary>
        public void OnDisconnected()
        {
            IsConnected = false;

            if (_reconnect)
                if (_reconnectCoroutine == null)
                    _reconnectCoroutine = StartCoroutine(Reconnect());
            
            Debug.Log("PHOTON CHAT: Chat disconnected");
            _messageBus.Notify<ChatDisconnectEvent>(new ChatDisconnectEvent());
        }

        /// <summary>
        /// Takes a map of channel name to encoded messages and processes each channel in turn; a
        /// null map is ignored.
        /// </summary>
        public void ProcessMessageHistory(Dictionary<string, string[]> chatHistory)
        {
            if (chatHistory != null)
            {
                foreach (KeyValuePair<string, string[]> kvp in chatHistory)
                {
                    string channelName = kvp.Key;
                    string[] encodedMessages = kvp.Value;
                    ProcessMessageHistory(channelName, encodedMessages);
                }
            }
        }

        /// <summary>
        /// Decodes and stores each encoded message. Each one is inserted at the front, so the
        /// array's last element ends up newest in history. A single ChatMessageReceivedEvent
        /// carries the whole batch, with senders and messages index-aligned, and none is sent for
        /// an empty array.
        /// </summary>
        public void ProcessMessageHistory(string channelName, string[] encodedMessages)
        {
            string[] senderList = new string[encodedMessages.Length];
            IChatMessage[] messageList = new IChatMessage[encodedMessages.Length];
            for (int i = 0; i < encodedMessages.Length; i++)
            {
                string encodedMessage = encodedMessages[i];
                IChatMessage messageObject = DecodeMessage(encodedMessage);
                senderList[i] = messageObject.SenderId;
                messageList[i] = messageObject;
                AddMessageToHistory(channelName, encodedMessage, messageObject);
            }

            if (messageList.Length > 0)
            {
                _messageBus.Notify<ChatMessageReceivedEvent>(new ChatMessageReceivedEvent(channelName, senderList,
                    messageList));
            }
        }

        /// <summary>
        /// The first batch after each Connect is discarded without being stored or announced. Later
        /// batches keep only messages from other senders, because this user's own messages were
        /// already stored by PublishMessage. They are announced together when at least one message
        /// remains.
        /// </summary>
        public void OnGetMessages(string channelName, string[] senders, object[] messages)
        {
            if (!_firstMessageLoadDone)
            {
                _firstMessageLoadDone = true;
                return;
            }

            List<IChatMessage> chatMessages = new List<IChatMessage>(messages.Length);
            List<string> chatSenders = new List<string>(messages.Length);
            
            for (int i = 0; i < senders.Length; i++)
            {
                if (senders[i] != _userController.GetNick())
                {
                    string encodedMessage = (string) messages[i];
                    IChatMessage messageObject = DecodeMessage(encodedMessage);
                    chatMessages.Add(messageObject);
                    chatSenders.Add(senders[i]);
                    AddMessageToHistory(channelName, encodedMessage, messageObject);
                }
            }
            
            Debug.Log("PHOTON CHAT: New message recieved from channel " + channelName);

            IChatMessage[] chatMessagesArray = chatMessages.ToArray();
            
            if (chatMessagesArray.Length > 0)
            {
                _messageBus.Notify<ChatMessageReceivedEvent>(new ChatMessageReceivedEvent(channelName, chatSenders.ToArray(), chatMessagesArray));
            }
        }

        public void OnPrivateMessage(string sender, object message, string channelName)
        {
            Debug.Log("PHOTON CHAT: Private message recieved from " + sender);
        }

        public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
        {
            Debug.Log("PHOTON CHAT: Status Updated");
        }

        /// <summary>
        /// Logs only the first channel name and notifies ChatConnectEvent whatever results holds.
        /// </summary>
        public void OnSubscribed(string[] channels, bool[] results)
        {
            Debug.Log("PHOTON CHAT: Subscribed to channel " + channels[0]);
            _messageBus.Notify<ChatConnectEvent>(new ChatConnectEvent());
        }

        public void OnUnsubscribed(string[] channels)
        {
            Debug.Log("PHOTON CHAT: Unsubscribed from channel " + channels[0]);
        }
        
        #endregion
    }
}
