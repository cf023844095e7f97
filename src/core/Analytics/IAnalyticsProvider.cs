namespace Zaltanix.Core.Analytics {
	public interface IAnalyticsProvider {
		void Initialize();
		void SetUserId(string userId);
		void SetCurrencyCode(string currencyCode);
		void Pause();
		void Resume();
		/// <summary>
		/// Answers whether the event was sent.
		/// </summary>
		bool SendEvent(IEvent analyticsEvent);
	}
}
