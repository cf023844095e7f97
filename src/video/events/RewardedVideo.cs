/*
 * An empty message bus event; only its type carries meaning.
 */
using Zaltanix.Messaging;

namespace zaltanix.video.events
{
    public struct RewardedVideo : IMessageBusEvent
    {
    }
}
