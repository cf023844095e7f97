/*
 * Bus message naming the booster type that BoostersSystem has just offered.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Boosters
{
    public class BoosterAvailableEvent : IMessageBusEvent
    {
        public readonly BoosterType BoosterType;

        public BoosterAvailableEvent(BoosterType boosterType)
        {
            BoosterType = boosterType;
        }
    }
}
