/*
 * App rating event whose content id and type are fixed to "APP_RATE". The constructor takes the
 * maximum before the rating, and both default to 5.
 */
namespace Zaltanix.Core.Analytics {
	public class RateEvent : IEvent {
		public readonly string contentId;
		public readonly string contentType;
		public readonly float ratingValue;
		public readonly float maxRatingValue;

		public RateEvent(float newMaxRatingValue = 5f, float newRatingValue = 5f) {
			contentId = "APP_RATE";
			contentType = "APP_RATE";
			ratingValue = newRatingValue;
			maxRatingValue = newMaxRatingValue;
		}
	}
}
