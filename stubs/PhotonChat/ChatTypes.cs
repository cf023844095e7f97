// Stand-in for Photon Chat (chat service client): ChatState, AuthenticationValues, ChatChannel and IChatClientListener.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
    public enum ChatState
    {
        Uninitialized,
        ConnectingToFrontEnd,
        ConnectedToFrontEnd,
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
        public readonly List<object> Messages = new List<object>();

        public void Add(object[] messages)
        {
            Messages.AddRange(messages);
        }
    }

    public interface IChatClientListener
    {
        void OnChatStateChange(ChatState state);
        void OnConnected();
        void OnDisconnected();
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        void OnSubscribed(string[] channels, bool[] results);
        void OnUnsubscribed(string[] channels);
    }
}
