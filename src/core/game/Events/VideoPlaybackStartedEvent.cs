/*
 * Message-bus event marking the start of video playback, carrying the day's and all-time video
 * counts set once at construction.
 */
using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Events
{
    public class VideoPlaybackStartedEvent : IMessageBusEvent
    {
        public readonly int videoCountToday;

        public readonly int videoCountTotal;

        public VideoPlaybackStartedEvent(int videoCountToday, int videoCountTotal)
        {
            this.videoCountToday = videoCountToday;
            this.videoCountTotal = videoCountTotal;
        }
    }
}
