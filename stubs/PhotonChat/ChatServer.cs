// Stand-in for Photon Chat (chat service): the chat server, in process; it keeps each channel's history and hands published messages to the subscribers.
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon.Chat
{
    internal static class ChatServer
    {
        private const int HistoryLimit = 100;

        private sealed class Channel
        {
            public readonly List<ChatClient> Subscribers = new List<ChatClient>();
            public readonly List<KeyValuePair<string, object>> History = new List<KeyValuePair<string, object>>();
        }

        private static readonly Dictionary<string, Channel> _channels = new Dictionary<string, Channel>();
        private static GameObject _runMarker;

        /// <summary>The server lives as long as one engine run: after an engine reset it starts empty.</summary>
        private static void ForgetPreviousRun()
        {
            if (_runMarker != null)
                return;

            _channels.Clear();
            _runMarker = new GameObject("[ChatServer]");
            Object.DontDestroyOnLoad(_runMarker);
        }

        private static Channel Get(string name)
        {
            ForgetPreviousRun();
            Channel channel;
            if (!_channels.TryGetValue(name, out channel))
            {
                channel = new Channel();
                _channels.Add(name, channel);
            }
            return channel;
        }

        /// <summary>Subscribes the client; returns up to historyLength of the channel's last messages.</summary>
        internal static List<KeyValuePair<string, object>> Subscribe(ChatClient client, string channelName, int historyLength)
        {
            Channel channel = Get(channelName);
            if (!channel.Subscribers.Contains(client))
                channel.Subscribers.Add(client);

            int count = historyLength < 0 ? channel.History.Count : System.Math.Min(historyLength, channel.History.Count);
            return channel.History.GetRange(channel.History.Count - count, count);
        }

        internal static void Unsubscribe(ChatClient client, string channelName)
        {
            Channel channel;
            if (_channels.TryGetValue(channelName, out channel))
                channel.Subscribers.Remove(client);
        }

        internal static void Disconnect(ChatClient client)
        {
            foreach (Channel channel in _channels.Values)
                channel.Subscribers.Remove(client);
        }

        /// <summary>Stores the message and queues it for every subscriber of the channel, the sender included.</summary>
        internal static bool Publish(ChatClient sender, string channelName, object message)
        {
            ForgetPreviousRun();
            Channel channel;
            if (!_channels.TryGetValue(channelName, out channel) || !channel.Subscribers.Contains(sender))
                return false;

            channel.History.Add(new KeyValuePair<string, object>(sender.UserId, message));
            if (channel.History.Count > HistoryLimit)
                channel.History.RemoveAt(0);

            foreach (ChatClient subscriber in channel.Subscribers.ToArray())
                subscriber.Deliver(channelName, new[] { sender.UserId }, new[] { message });
            return true;
        }
    }
}
