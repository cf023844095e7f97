/*
 * Message-bus event for a starting video; the IronSource provider sends "Video" on playback start
 * and "Rewarded Video" when the ad opens.
 */
using Zaltanix.Messaging;

namespace zaltanix.video.events
{
    public struct StartedVideo : IMessageBusEvent
    {
        public string type;

        public StartedVideo(string type)
        {
            this.type = type;
        }
    }
}
