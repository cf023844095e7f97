/*
 * Bus message a generator booster sends when its boost time runs out, naming its type.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Boosters
{
    public class BoosterFinishedEvent : IMessageBusEvent
    {
        public readonly BoosterType BoosterType;

        public BoosterFinishedEvent(BoosterType boosterType)
        {
            BoosterType = boosterType;
        }
    }
}
