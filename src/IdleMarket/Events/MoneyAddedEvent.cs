/*
 * Message-bus event carrying both the amount of money added and the resulting total.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
	public class MoneyAddedEvent : IMessageBusEvent
	{
		public readonly double DeltaAmount;
		public readonly double TotalAmount;

		public MoneyAddedEvent(double deltaAmount, double totalAmount)
		{
			DeltaAmount = deltaAmount;
			TotalAmount = totalAmount;
		}
	}
}
