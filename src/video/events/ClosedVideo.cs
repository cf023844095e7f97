/*
 * Message-bus event for a closed video; the IronSource provider sends "Rewarded Video" as its
 * type.
 */
using Zaltanix.Messaging;

namespace zaltanix.video.events
{
    public struct ClosedVideo : IMessageBusEvent 
    {
        public string type;

        public ClosedVideo(string type)
        {
            this.type = type;
        }
    }
}
