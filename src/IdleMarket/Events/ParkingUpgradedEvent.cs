/*
 * Message-bus event with no data, signalling a parking upgrade.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
	public class ParkingUpgradedEvent : IMessageBusEvent
	{
		public ParkingUpgradedEvent()
		{
		}
	}
}
