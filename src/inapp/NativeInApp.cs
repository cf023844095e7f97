namespace zaltanix.inapp
{
	/// <summary>
	/// An in-app as the native store sells it: its localized price text and the amount.
	/// </summary>
	public class NativeInApp
	{
		public string price;
		public decimal priceValue;
	}
}
