/*
 * Message-bus event carrying the view of the money van that was claimed.
 */
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Parking.MoneyVans;

namespace Zaltanix.IdleMarket.Events
{
	public class MoneyVanClaimedEvent : IMessageBusEvent
	{
		public MoneyVanView VanView { get; }

		public MoneyVanClaimedEvent(MoneyVanView moneyVanView)
		{
			VanView = moneyVanView;
		}
	}
}
