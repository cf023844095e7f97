/*
 * An empty message bus event, paired with GameGoesToBackgroundEvent; only its type matters.
 */
using Zaltanix.Messaging;

namespace Game.Scripts.Events
{
    public class GameReturnsFromBackgroundEvent : IMessageBusEvent
    {
    }
}
