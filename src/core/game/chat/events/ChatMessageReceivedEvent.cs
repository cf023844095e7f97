/*
 * Bus event announcing a batch of chat messages from one channel. Senders and Messages are
 * parallel arrays, with Senders[i] the sender of Messages[i]. The arrays are held by reference,
 * not copied.
 */
using ExitGames.Client.Photon.Chat;

namespace zaltanix.core.game.chat.events
{
    public struct ChatMessageReceivedEvent :  Zaltanix.Messaging.IMessageBusEvent
    {
        private string _channelName;
        public string ChannelName {get {return _channelName; }}
        private string[] _senders;
        public string[] Senders {get {return _senders; }}
        private IChatMessage[] _messages;
        public IChatMessage[] Messages { get { return _messages; } }
        public ChatMessageReceivedEvent(string channelName, string[] senders, IChatMessage[] messages)
        {
            _channelName = channelName;
            _senders = senders;
            _messages = messages;
        }
    }
}
