// Stand-in for Photon Chat (chat service client): ChatState, AuthenticationValues, ChatChannel and IChatClientListener.
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon.Chat
{
    public enum ChatState
    {
        Uninitialized,
        ConnectingToNameServer,
        ConnectedToNameServer,
        Authenticating,
        Authenticated,
        DisconnectingFromNameServer,
        ConnectingToFrontEnd,
        ConnectedToFrontEnd,
        DisconnectingFromFrontEnd,
        QueuedComingFromFrontEnd,
        Disconnecting,
        Disconnected
    }

    public class AuthenticationValues
    {
        public string UserId { get; set; }
    }

    /// <summary>A public channel the client is subscribed to, with the messages it received there.</summary>
    public class ChatChannel
    {
        public readonly string Name;
        public readonly List<string> Senders = new List<string>();
        public readonly List<object> Messages = new List<object>();

        public ChatChannel(string name)
        {
            Name = name;
        }

        public void Add(string[] senders, object[] messages)
        {
            Senders.AddRange(senders);
            Messages.AddRange(messages);
        }
    }

    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnChatStateChange(ChatState state);
        void OnConnected();
        void OnDisconnected();
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        void OnPrivateMessage(string sender, object message, string channelName);
        void OnStatusUpdate(string user, int status, bool gotMessage, object message);
        void OnSubscribed(string[] channels, bool[] results);
        void OnUnsubscribed(string[] channels);
    }
}
