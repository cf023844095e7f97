/*
 * Message-bus event carrying the evolution number the market has reached.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
	public class MarketEvolvedEvent : IMessageBusEvent
	{
		public readonly int evolution;

		public MarketEvolvedEvent(int evolution)
		{
			this.evolution = evolution;
		}
	}
}
