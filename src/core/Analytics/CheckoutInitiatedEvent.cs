/*
 * Analytics event for a started checkout. isPaymentInfoAvailable is always true, because the
 * constructor never sets it.
 */
namespace Zaltanix.Core.Analytics {
	public class CheckoutInitiatedEvent : IEvent {
		public readonly string itemType;
		public readonly string itemId;
		public readonly float price;
		public readonly string currency;
		public readonly bool isPaymentInfoAvailable = true;

		public CheckoutInitiatedEvent(string newItemType, string newItemId, float newPrice, string newCurrency) {
			itemType = newItemType;
			itemId = newItemId;
			price = newPrice;
			currency = newCurrency;
		}
	}
}
