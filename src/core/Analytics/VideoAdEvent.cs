/*
 * Video ad analytics event whose name is always "VIDEO". It records an action and, optionally, a
 * zone and an ad provider, which stay null when omitted. All three stay writable after
 * construction.
 */
namespace Zaltanix.Core.Analytics {
	public class VideoAdEvent : IEvent {
		public readonly string Name;
		public VIDEO_AD_EVENT_ACTION action;
		public string zone; //default: null	
		public string adProvider; //default: null

		public VideoAdEvent(VIDEO_AD_EVENT_ACTION newAction, string newZone = null, string newAdProvider = null) {
			Name = "VIDEO";
			action = newAction;
			zone = newZone;
			adProvider = newAdProvider;
		}

		public enum VIDEO_AD_EVENT_ACTION { Printed, Cancelled, Saw, Available, NoVideos, MaxVideos, AD_PROVIDER_REQUESTED, QUIZ_ADS, GIFT_ADS, WATCH_MORE_ADS }
	}
}
