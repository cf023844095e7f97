/*
 * Message-bus event carrying the market menu that has just closed.
 */
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.UI;

namespace Zaltanix.IdleMarket.Events
{
	public class MenuClosedEvent : IMessageBusEvent
	{
		public MarketMenu Menu { get; }

		public MenuClosedEvent(MarketMenu menu)
		{
			Menu = menu;
		}
	}
}
