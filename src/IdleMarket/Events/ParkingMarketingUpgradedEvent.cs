/*
 * Message-bus event carrying the level that comes with a parking marketing upgrade.
 */
using Zaltanix.IdleMarket.Parking;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class ParkingMarketingUpgradedEvent : IMessageBusEvent
    {
        public readonly int Level;

        public ParkingMarketingUpgradedEvent(int level)
        {
            Level = level;
        }
    }
}
