/*
 * Bus message a generator booster sends when its offer is dismissed or expires, naming its type.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Boosters
{
    public class BoosterDismissedEvent : IMessageBusEvent
    {
        public readonly BoosterType BoosterType;

        public BoosterDismissedEvent(BoosterType boosterType)
        {
            BoosterType = boosterType;
        }
    }
}
