// Stand-in for Photon Chat (chat service client): ChatClient, connected to the in-process chat server; answers and messages reach the listener on Service().
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon.Chat
{
    public class ChatClient
    {
        private readonly IChatClientListener _listener;
        private readonly Queue<Action> _incoming = new Queue<Action>();

        public readonly Dictionary<string, ChatChannel> PublicChannels = new Dictionary<string, ChatChannel>();

        /// <summary>
        /// The protocol argument is ignored; the stub never opens a network connection.
        /// </summary>
        public ChatClient(IChatClientListener listener, ConnectionProtocol protocol = ConnectionProtocol.Udp)
        {
            _listener = listener;
            State = ChatState.Uninitialized;
        }

        public ChatState State { get; private set; }

        public string UserId { get; private set; }

        public bool CanChat
        {
            get { return State == ChatState.ConnectedToFrontEnd; }
        }

        /// <summary>
        /// Unlike Photon Chat, which contacts its name and front-end servers and passes through
        /// more states, appId and appVersion are ignored and the next Service() call goes straight
        /// to ConnectedToFrontEnd.
        /// </summary>
        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            if (State != ChatState.Uninitialized && State != ChatState.Disconnected)
                return false;

            UserId = authValues != null ? authValues.UserId : null;
            State = ChatState.ConnectingToFrontEnd;
            _incoming.Enqueue(() =>
            {
                ChangeState(ChatState.ConnectedToFrontEnd);
                _listener.OnConnected();
            });
            return true;
        }

        public void Disconnect()
        {
            if (State == ChatState.Uninitialized || State == ChatState.Disconnected)
                return;

            ChatServer.Disconnect(this);
            PublicChannels.Clear();
            State = ChatState.Disconnecting;
            _incoming.Enqueue(() =>
            {
                ChangeState(ChatState.Disconnected);
                _listener.OnDisconnected();
            });
        }

        public bool Subscribe(string[] channels, int messagesFromHistory = 0)
        {
            if (!CanChat || channels == null || channels.Length == 0)
                return false;

            var results = new bool[channels.Length];
            var histories = new List<KeyValuePair<string, object>>[channels.Length];
            for (int i = 0; i < channels.Length; i++)
            {
                histories[i] = ChatServer.Subscribe(this, channels[i], messagesFromHistory);
                results[i] = true;
            }

            _incoming.Enqueue(() =>
            {
                for (int i = 0; i < channels.Length; i++)
                {
                    if (!PublicChannels.ContainsKey(channels[i]))
                        PublicChannels.Add(channels[i], new ChatChannel());
                }
                _listener.OnSubscribed(channels, results);
                for (int i = 0; i < channels.Length; i++)
                {
                    if (histories[i].Count > 0)
                        Receive(channels[i], histories[i].ConvertAll(m => m.Key).ToArray(), histories[i].ConvertAll(m => m.Value).ToArray());
                }
            });
            return true;
        }

        public bool Unsubscribe(string[] channels)
        {
            if (!CanChat || channels == null || channels.Length == 0)
                return false;

            foreach (string channel in channels)
                ChatServer.Unsubscribe(this, channel);

            _incoming.Enqueue(() =>
            {
                foreach (string channel in channels)
                    PublicChannels.Remove(channel);
                _listener.OnUnsubscribed(channels);
            });
            return true;
        }

        /// <summary>
        /// forwardAsWebhook is ignored in this stub.
        /// </summary>
        public bool PublishMessage(string channelName, object message, bool forwardAsWebhook = false)
        {
            if (!CanChat)
                return false;
            return ChatServer.Publish(this, channelName, message);
        }

        /// <summary>Dispatches what arrived from the server (state changes, subscriptions, messages) to the listener.</summary>
        public void Service()
        {
            int count = _incoming.Count;
            for (int i = 0; i < count && _incoming.Count > 0; i++)
                _incoming.Dequeue()();
        }

        internal void Deliver(string channelName, string[] senders, object[] messages)
        {
            _incoming.Enqueue(() => Receive(channelName, senders, messages));
        }

        private void Receive(string channelName, string[] senders, object[] messages)
        {
            ChatChannel channel;
            if (!PublicChannels.TryGetValue(channelName, out channel))
                return;

            channel.Add(messages);
            _listener.OnGetMessages(channelName, senders, messages);
        }

        private void ChangeState(ChatState state)
        {
            State = state;
            _listener.OnChatStateChange(state);
        }
    }
}
