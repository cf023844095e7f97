/*
 * Message-bus event reporting whether a video finished playing successfully, with the day's and
 * all-time video counts fixed at construction.
 */
using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Events
{
    public class VideoPlaybackFinishedEvent : IMessageBusEvent
    {
        public readonly bool success;

        public readonly int videoCountToday;

        public readonly int videoCountTotal;

        public VideoPlaybackFinishedEvent(bool success, int videoCountToday, int videoCountTotal)
        {
            this.success = success; 
            this.videoCountToday = videoCountToday;
            this.videoCountTotal = videoCountTotal;
        }
    }
}
