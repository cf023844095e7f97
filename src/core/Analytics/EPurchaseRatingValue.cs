namespace Zaltanix.Core.Analytics {
	/// <summary>
	/// Rating values compared with RateEvent.ratingValue; GOOD is the top of the default five-star scale.
	/// </summary>
	public static class EPurchaseRatingValue {
		public const float GOOD = 5f;
	}
}
