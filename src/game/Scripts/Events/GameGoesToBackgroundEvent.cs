/*
 * An empty message bus event; its type alone is the signal.
 */
using Zaltanix.Messaging;

namespace Game.Scripts.Events
{
    public class GameGoesToBackgroundEvent : IMessageBusEvent
    {
    }
}
