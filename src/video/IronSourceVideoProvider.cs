/*
 * Adapts the IronSource SDK to the VideoAdProvider interface for rewarded videos and the
 * offerwall. Initialize attaches handlers to the static IronSourceEvents events and then
 * configures and starts the SDK, and Dispose detaches exactly those handlers. Each rewarded-video
 * callback sends an analytics DesignEvent and a message-bus event, and several also invoke the
 * base class's actions. _isVideoAvailable mirrors the SDK's availability callback, and
 * _isVideoRewarded records whether the current showing earned a reward, which is reported when the
 * video closes.
 */
using Zaltanix.Core.Analytics;
using Zaltanix.Messaging;
using zaltanix.video.events;
using zaltanix.corebase.user;
using UnityEngine;
using Zenject;

namespace zaltanix.video
{
    public class IronSourceVideoProvider : VideoAdProvider
    {
        [Inject] private IronSourceSettings _settings;
        [Inject (Id = "localplayer")] private UserModel _userModel;
        [Inject] private IAnalyticsProvider _analyticsProvider;
        [Inject] private IMessageBus _messageBus;

        public override bool IsVideoAvailable
        {
            // True if the last availability callback reported a video, or if the SDK reports one
            // now.
            get { return _isVideoAvailable || IronSource.Agent.isRewardedVideoAvailable(); }
            protected set { _isVideoAvailable = value; }
        }

        public override string UserId
        {
            // Write-only; the id goes straight to the SDK and is not stored here.
            set { IronSource.Agent.setUserId(value); }
        }

        private bool _isVideoAvailable = false;
        private bool _isVideoRewarded = false;

        public override void PreloadVideo()
        {
            // Only logs; availability arrives through OnRewardedVideoAvailabilityChanged instead.
            Debug.Log("#Video# IronSource preloading video. IronSource does not preload rewarded videos.");
        }

        public override bool ShowVideo()
        {
            // Without a video this takes the failure path with VideoNotLoaded, raising the same
            // analytics, bus and OnVideoPlaybackFailed notifications as an SDK failure.
            if (!IsVideoAvailable)
            {
                OnError (EError.VideoNotLoaded);
                return false;
            }

            // Reset for each showing, so a reward from an earlier video is not reported when this
            // one closes.
            _isVideoRewarded = false;
            IronSource.Agent.showRewardedVideo();
            return true;
        }

        /// <summary>
        /// Handlers are attached before IronSource.Agent.init, so they are in place for callbacks
        /// raised once the SDK starts. The user id is also set before init, and the integration
        /// check only does work in debug builds.
        /// </summary>
        public override void Initialize ()
        {
            Debug.Log("#Video# IronSource initializing...");

            //SET THE CURRENT PROVIDER
            AdProvider = EProvider.IronSource;

            //SUBSCRIBE TO IRONSOURCE REWARDED VIDEO EVENTS
            IronSourceEvents.onRewardedVideoAdStartedEvent 		  += OnRewardedVideoAdStarted;
            IronSourceEvents.onRewardedVideoAdEndedEvent            += OnRewardedVideoEnded;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent 	  += OnRewardedVideoAdFailed;
            IronSourceEvents.onRewardedVideoAdOpenedEvent 		  += OnRewardedVideoAdOpened;
            IronSourceEvents.onRewardedVideoAdClosedEvent 		  += OnRewardedVideoAdClosed;
            IronSourceEvents.onRewardedVideoAdRewardedEvent 	  += OnRewardedVideoRewarded;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChanged;
			
			// Offerwall callbacks are passed on to the base class's OnOfferwallClosed and
			// OnOfferwallOpened actions.
			IronSourceEvents.onOfferwallClosedEvent 			  += OfferwallClosedEvent;
			IronSourceEvents.onOfferwallOpenedEvent				  += OfferwallOpenedEvent;
            
            //CONFIGURE IRONSOURCE FOR CLIENT SIDE CALLBACK HANDLING
            IronSourceConfig.Instance.setClientSideCallbacks(true);

            //CHECK INTEGRATION
            CheckIntegration();
            
			//SET THE USER ID
			IronSource.Agent.setUserId(_userModel.Id);

            //INITIALIZATION
            IronSource.Agent.init(_settings.gameId);

            //TRACK NETWORK STATE
            IronSource.Agent.shouldTrackNetworkState(true);
        
            Debug.Log("#Video# IronSource initialization DONE.");
        }
		
		private void OfferwallOpenedEvent()
		{
			if (OnOfferwallOpened != null)
			{
				OnOfferwallOpened();
			}
		}
		
		private void OfferwallClosedEvent()
		{
			Debug.Log("#video# native offerwall closed");
			if (OnOfferwallClosed != null)
			{
				OnOfferwallClosed();
			}
		}

        /// <summary>
        /// Removes the same handlers Initialize added; until this runs, the static SDK events keep
        /// references to this provider and its callbacks keep firing.
        /// </summary>
        public override void Dispose ()
        {
            Debug.Log("#Video# Disposing of IronSource...");
            
            //UNSUBSCRIBE FROM IRONSOURCE REWARDED VIDEO EVENTS
            IronSourceEvents.onRewardedVideoAdStartedEvent 		  -= OnRewardedVideoAdStarted;
            IronSourceEvents.onRewardedVideoAdEndedEvent            -= OnRewardedVideoEnded;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent 	  -= OnRewardedVideoAdFailed;
            IronSourceEvents.onRewardedVideoAdOpenedEvent 		  -= OnRewardedVideoAdOpened;
            IronSourceEvents.onRewardedVideoAdClosedEvent 		  -= OnRewardedVideoAdClosed;
            IronSourceEvents.onRewardedVideoAdRewardedEvent 	  -= OnRewardedVideoRewarded;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnRewardedVideoAvailabilityChanged;
			
			IronSourceEvents.onOfferwallClosedEvent 			  -= OfferwallClosedEvent;
			IronSourceEvents.onOfferwallOpenedEvent				  -= OfferwallOpenedEvent;
            
            Debug.Log("#Video# Disposing of IronSource DONE.");
        }

        public void CheckIntegration ()
        {
            // Returns early outside debug builds, so release builds never enable adapter debug
            // mode or run validation.
            if (!Debug.isDebugBuild)
            {
                return;
            }

            Debug.Log("#Video# Checking IronSource integration...");

            //SET ADAPTERS DEBUG TEST MODE
            IronSource.Agent.setAdaptersDebug(true);

            //VALIDATE INTEGRATION
            IronSource.Agent.validateIntegration();

            Debug.Log("#Video# Checking IronSource integration DONE.");
        }

		/// <summary>
		/// Shows the offer wall.
		/// </summary>
		/// <returns><c>true</c>, if offer wall was shown, <c>false</c> otherwise.</returns>
		public override bool ShowOfferWall()
		{
			// The return value is the availability queried after the show call, not a result
			// reported by the show itself.
			IronSource.Agent.showOfferwall();

			//Return true if it is available, false if not.
			return (IronSource.Agent.isOfferwallAvailable());
		}

		public override bool IsOfferwallAvailable()
		{
			return (IronSource.Agent.isOfferwallAvailable());
		}

        private void OnApplicationPause (bool isPaused)
        {
            Debug.Log("#Video# Communicating IronSource application paused: " + isPaused);
            // Passes the pause state on to the SDK.
            IronSource.Agent.onApplicationPause(isPaused);
        }

        #region Rewarded Video

        // This Method is called when the rewarded video starts playback.
        void OnRewardedVideoAdStarted ()
        {
            // Index 0, "Video", becomes the StartedVideo type here, while the opened callback
            // sends index 2, "Rewarded Video".
            string[] category = new[] { "Video", "IronSource", "Rewarded Video" };
            DesignEvent eventBegan = new DesignEvent ("Started", null, category);
            _analyticsProvider.SendEvent (eventBegan);
            _messageBus.Notify (new StartedVideo (category [0]));

            Debug.Log ("#Video# IronSource Rewarded video started playback.");
        }

        // This Method is called anytime the currently showing rewarded video finishes playback.
        void OnRewardedVideoEnded ()
        {
            string[] category = new[] { "Video", "IronSource", "Rewarded Video" };
            DesignEvent eventBegan = new DesignEvent ("Ended", null, category);
            _analyticsProvider.SendEvent (eventBegan);
            _messageBus.Notify (new EndedVideo ());

            Debug.Log ("#Video# IronSource Rewarded video finished playback.");
        }

        // This Method is called when the user executes some actions expected by the rewarded video.
        void OnRewardedVideoRewarded (IronSourcePlacement placement)
        {
            string[] category = new string[] { "Video", "IronSource", "Rewarded Video" };
            DesignEvent eventRewarded = new DesignEvent ("Rewarded", null, category);
            _analyticsProvider.SendEvent (eventRewarded);
            _messageBus.Notify (new RewardedVideo ());

            // Read when the video closes; ShowVideo resets it.
            _isVideoRewarded = true;
            Debug.Log ("#Video# IronSource Rewarded video rewarded");
        }

        // This Method is called when the rewarded video window opens and the user obtains the application focus.
        void OnRewardedVideoAdOpened ()
        {
            string[] category = new[] { "Video", "IronSource", "Rewarded Video" };
            DesignEvent eventBegan = new DesignEvent ("Opened", null, category);
            _analyticsProvider.SendEvent (eventBegan);
            _messageBus.Notify (new StartedVideo (category [2]));

            Debug.Log ("#Video# IronSource Rewarded video opened and obtained app focus.");
        }

        // This Method is called when the rewarded video window closes and the user obtains the application focus .
        void OnRewardedVideoAdClosed ()
        {
            string[] category = new[] { "Video", "IronSource", "Rewarded Video" };
            DesignEvent eventBegan = new DesignEvent ("Closed", null, category);
            _messageBus.Notify (new ClosedVideo (category [2]));
            _analyticsProvider.SendEvent (eventBegan);               

            Debug.Log ("#Video# IronSource Rewarded video closed and game obtained app focus.");
            
            // Reports the provider name and whether a reward arrived since the last ShowVideo, for
            // example IronSource and false when no reward callback came before the close.
            if (OnVideoFinishedAction != null)
            {
                OnVideoFinishedAction (AdProvider.ToString(), _isVideoRewarded);
            }
        }

        // This method is called when the video availability changes
        void OnRewardedVideoAvailabilityChanged (bool available)
        {
            //Change the in-game method taking into account the video availability status
            _isVideoAvailable = available;

            // The cached flag follows every change, so once this reports false IsVideoAvailable
            // falls back to the live SDK query alone.
            if (available)
            {
                string[] category = new string[] { "Videos", "IronSource", "Rewarded Video" };
                DesignEvent event1 = new DesignEvent ("Received", null, category);
                _analyticsProvider.SendEvent (event1);

                Debug.Log ("#Video# IronSource new rewarded video available.");
                if (OnVideoReceivedAction != null)
                {
                    OnVideoReceivedAction ();
                }
            }
            else
            {
                Debug.Log ("#Video# IronSource NO rewarded video received.");
                if (OnVideoNotReceivedAction != null)
                {
                    OnVideoNotReceivedAction ();
                }
            }
        }

        // Called when the rewarded video Load/Show fails with an error.
        void OnRewardedVideoAdFailed (IronSourceError error)
        {
            // The SDK's numeric error code is converted by ConvertToError before the shared
            // failure handling runs.
            OnError (ConvertToError (error.getErrorCode ()));
        }

        private void OnError (EError error)
        {
            // The error name becomes the analytics event name under a Failed sub-category.
            string[] category = new string[] { "Video", "IronSource", "Rewarded Video", "Failed" };
            DesignEvent eventFailed = new DesignEvent (error.ToString (), null, category);
            _messageBus.Notify (new FailedVideo ());
            _analyticsProvider.SendEvent (eventFailed);

            Debug.Log ("#Video# IronSource Rewarded video failed with error " + error);

            if (OnVideoPlaybackFailed != null)
            {
                OnVideoPlaybackFailed ();
            }
        }

        private static EError ConvertToError (int errorCode)
        {
            // A plain cast: codes with no matching EError member still convert, and their ToString
            // is the number itself.
            return (EError)errorCode;
        }

        #endregion
    }
}
