/*
 * Bus message a generator booster sends when its boost starts, naming its type.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Boosters
{
    public class BoosterStartedEvent : IMessageBusEvent
    {
        public readonly BoosterType BoosterType;

        public BoosterStartedEvent(BoosterType boosterType)
        {
            BoosterType = boosterType;
        }
    }
}
