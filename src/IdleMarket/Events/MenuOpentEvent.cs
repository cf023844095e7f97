/*
 * Message-bus event carrying the market menu that has just opened.
 */
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.UI;

namespace Zaltanix.IdleMarket.Events
{
	public class MenuOpentEvent : IMessageBusEvent
	{
		public MarketMenu Menu { get; }

		public MenuOpentEvent(MarketMenu menu)
		{
			Menu = menu;
		}
	}
}
