/*
 * Analytics event for a purchase, holding the item, the numeric price with its display string and
 * currency, and the screen. The receipt and signature are optional and default to null.
 */
namespace Zaltanix.Core.Analytics {
	public class BusinessEvent : IEvent {
		public readonly string ItemType;
		public readonly string ItemId;
		public readonly float Price;
		public readonly string PriceString;
		public readonly string Currency;

		public readonly string Screen;

		public readonly string Receipt;
		public readonly string Signature;

		public BusinessEvent(string itemType, string itemId, float price, string priceString, string currency, string screen, string receipt = null, string signature = null) {
			this.ItemType = itemType;
			this.ItemId = itemId;
			this.Price = price;
			this.PriceString = priceString;
			this.Currency = currency;
			this.Screen = screen;

			this.Receipt = receipt;
			this.Signature = signature;
		}
	}
}
