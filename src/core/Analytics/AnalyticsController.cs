/*
 * Fans analytics calls out to several providers. Setup, user id, currency, pause and resume go to
 * all four, while events are routed by type. Milestone events are sent once to GameAnalytics,
 * Facebook and AppsFlyer and then flagged as sent; design events go only to GameAnalytics; any
 * other event goes to all three. Initialize must run first so the providers are set up and
 * returning from background calls Resume.
 */
using Zaltanix.Core.Analytics.Events;

using Zaltanix.Messaging;

using Game.Scripts.Events;

using Zenject;

using UnityEngine;

namespace Zaltanix.Core.Analytics
{
    public class AnalyticsController : IAnalyticsProvider
    {
        [Inject] public GameAnalyticsProvider GameAnalytics { get; private set; }
        [Inject] public FacebookAnalyticsProvider FacebookAnalytics { get; private set; }
        [Inject] public AppsFlyerAnalyticsProvider AppsFlyerAnalytics { get; private set; }

        [Inject] private EditorAnalyticsProvider _editorAnalyticsProvider;
        [Inject] private AnalyticsSettings _analyticsSettings;

        [Inject] protected IMessageBus MessageBus { get; private set; }

        public virtual void Initialize()
        {
            GameAnalytics.Initialize();
            FacebookAnalytics.Initialize();
            AppsFlyerAnalytics.Initialize();
            _editorAnalyticsProvider.Initialize();

            MessageBus.Subscribe<GameReturnsFromBackgroundEvent>(OnGameReturnsFromBackground);
            MessageBus.Subscribe<GameGoesToBackgroundEvent>(OnGameGoesToBackground);
        }

        public void SetUserId(string userId)
        {
            GameAnalytics.SetUserId(userId);
            FacebookAnalytics.SetUserId(userId);
            AppsFlyerAnalytics.SetUserId(userId);
            _editorAnalyticsProvider.SetUserId(userId);
        }

        public void SetCurrencyCode(string currencyCode)
        {
            GameAnalytics.SetCurrencyCode(currencyCode);
            FacebookAnalytics.SetCurrencyCode(currencyCode);
            AppsFlyerAnalytics.SetCurrencyCode(currencyCode);
            _editorAnalyticsProvider.SetCurrencyCode(currencyCode);
        }

        public void Pause()
        {
            Debug.Log("#Analytics# Pausing analytics while the game is on the background.");

            GameAnalytics.Pause();
            FacebookAnalytics.Pause();
            AppsFlyerAnalytics.Pause();
            _editorAnalyticsProvider.Pause();
        }

        public virtual void Resume()
        {
            Debug.Log("#Analytics# Resuming analytics after coming from background.");

            GameAnalytics.Resume();
            FacebookAnalytics.Resume();
            AppsFlyerAnalytics.Resume();
            _editorAnalyticsProvider.Resume();
        }

        /// <summary>
        /// Success is the AND of every provider's result. Each provider is called before the
        /// &amp;&amp; so a failure from one does not skip the next: GameAnalytics false with
        /// Facebook true still sends to AppsFlyer and returns false.
        /// </summary>
        public virtual bool SendEvent(IEvent analyticsEvent)
        {
            bool success = true;

            if(analyticsEvent is MilestoneEvent milestoneEvent)
            {
                success = TrySendMilestoneEvent(milestoneEvent);
            }
            else
            {
                success = GameAnalytics.SendEvent(analyticsEvent);

                // Design events, such as the bus booster's Shown and Dismissed, stay with
                // GameAnalytics only.
                if(!(analyticsEvent is DesignEvent))
                {
                    success = FacebookAnalytics.SendEvent(analyticsEvent) && success;
                    success = AppsFlyerAnalytics.SendEvent(analyticsEvent) && success;
                }
            }

            return success;
        }    

        /// <summary>
        /// A milestone already flagged is rejected with a warning and false without reaching any
        /// provider. Otherwise the flag is set after sending even if a provider failed, so later
        /// calls for it are rejected.
        /// </summary>
        private bool TrySendMilestoneEvent(MilestoneEvent milestoneEvent)
        {
            if (milestoneEvent.HasBeenSentBefore)
            {
                Debug.LogWarning($"#Analytics# Milestones analytic {milestoneEvent.id} has been sent before. Ignoring send operation.");
                return false;
            }

            bool success = true;
            success = GameAnalytics.SendEvent(milestoneEvent) && success;
            success = FacebookAnalytics.SendEvent(milestoneEvent) && success;
            success = AppsFlyerAnalytics.SendEvent(milestoneEvent) && success;

            milestoneEvent.HasBeenSentBefore = true;
            return success;
        }

        /// <summary>
        /// Bypasses the type routing and goes straight to one provider.
        /// </summary>
        public bool SendEventToFacebook(IEvent analyticsEvent)
        {
            return FacebookAnalytics.SendEvent(analyticsEvent);
        }

        public bool SendEventToAppsFlyer(IEvent analyticsEvent)
        {
            return AppsFlyerAnalytics.SendEvent(analyticsEvent);
        }

        /// <summary>
        /// Returning from background resumes every provider.
        /// </summary>
        private void OnGameReturnsFromBackground(IMessageBusEvent eventData)
        {
            Resume();
        }

        private void OnGameGoesToBackground(IMessageBusEvent eventData)
        {
        }
    }
}
