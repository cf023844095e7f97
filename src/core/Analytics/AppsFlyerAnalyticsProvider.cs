using Zaltanix.Analytics.Settings;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using UnityEngine;
using zaltanix.corebase;
using zaltanix.resources;

namespace Zaltanix.Core.Analytics
{
    public class AppsFlyerAnalyticsProvider : IAnalyticsProvider
    {
        protected AppsFlyerSettings AppsFlyerSettings { get; private set; }
        protected AnalyticsSettings AnalyticsSettings { get; private set; }
        protected IGameStaticModel GameStaticModel { get; private set; }

        public AppsFlyerAnalyticsProvider(AppsFlyerSettings appsFlyerSettings, 
                                          AnalyticsSettings analyticsSettings,
                                          IGameStaticModel gameStaticModel)
        {
            this.AppsFlyerSettings = appsFlyerSettings;
            this.AnalyticsSettings = analyticsSettings;
            this.GameStaticModel = gameStaticModel;
        }

        public void Initialize()
        {
            #if UNITY_ANDROID
            SetupAndroid();
            #endif

            #if UNITY_IOS
            SetupiOS();
            #endif
        }

        [Conditional("DEVELOPMENT_BUILD")]
        private void SetupDebug()
        {
            UnityEngine.Debug.Log("#AppsFlyer# Enabling debug for AppsFlyer.");
            AppsFlyer.setIsDebug(true);
        }

        [Conditional("UNITY_ANDROID")]
        private void SetupAndroid()
        {
            UnityEngine.Debug.Log("#AppsFlyer# Initializing for Android.");

            AppsFlyer.setAppsFlyerKey(AppsFlyerSettings.AppKey);
            AppsFlyer.setAppID(AppsFlyerSettings.AndroidId);
            AppsFlyer.init(AppsFlyerSettings.AppKey, "AppsFlyerTrackerCallbacks");

            AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");

            UnityEngine.Debug.Log("#AppsFlyer# Initialization done.");
        }

        [Conditional("UNITY_IOS")]
        private void SetupiOS()
        {
            UnityEngine.Debug.Log("#AppsFlyer# Initializing for iOS.");

            AppsFlyer.setAppsFlyerKey(AppsFlyerSettings.AppKey);
            AppsFlyer.setAppID(AppsFlyerSettings.AppleId);
            AppsFlyer.getConversionData();
            AppsFlyer.trackAppLaunch();

            UnityEngine.Debug.Log("#AppsFlyer# Initialization done.");
        }

        public void SetUserId(string userId)
        {
            UnityEngine.Debug.Log($"#AppsFlyer# Setting user ID as {userId}");

            AppsFlyer.setCustomerUserID(userId);
        }

        public void SetCurrencyCode(string currencyCode)
        {
            UnityEngine.Debug.Log($"#AppsFlyer# Setting currency code as {currencyCode}");

            AppsFlyer.setCurrencyCode(currencyCode);
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public bool SendEvent(IEvent analyticsEvent)
        {
            if(AnalyticsSettings.areAnalyticsEnabled == false)
                return true;

            if(analyticsEvent is BusinessEvent businessEvent)
            {
                return SendBusinessEvent(businessEvent);
            }
            else if(analyticsEvent is DesignEvent designEvent)
            {
                return SendDesignEvent(designEvent);
            }
            else if(analyticsEvent is ResourceEvent resourceEvent)
            {
                return SendResourceEvent(resourceEvent);
            }
            else if(analyticsEvent is LevelAchievedEvent levelAchievedEvent)
            {
                return SendLevelAchievedEvent(levelAchievedEvent);
            }
            else if(analyticsEvent is CompleteRegistrationEvent completeRegistrationEvent)
            {
                return SendCompleteRegistrationEvent(completeRegistrationEvent);
            }
            else if(analyticsEvent is TutorialCompletionEvent tutorialCompletionEvent)
            {
                return SendTutorialCompletionEvent(tutorialCompletionEvent);
            }
            else if(analyticsEvent is CheckoutInitiatedEvent checkoutInitiatedEvent)
            {
                SendCheckoutInitiatedEvent(checkoutInitiatedEvent);
            }
            else if(analyticsEvent is RateEvent rateEvent)
            {
                return SendRateEvent(rateEvent);
            }
            else if(analyticsEvent is AchievementUnlockedEvent achievementUnlockedEvent)
            {
                return SendAchievementUnlockedEvent(achievementUnlockedEvent);
            }
            else if(analyticsEvent is SocialShareEvent socialShareEvent)
            {
                return SendSocialShareEvent(socialShareEvent);
            }
            else if(analyticsEvent is SocialInviteEvent socialInviteEvent)
            {
                return SendSocialInviteEvent(socialInviteEvent);
            }
            else if(analyticsEvent is LoginEvent loginEvent)
            {
                return SendLoginEvent(loginEvent);
            }
            else if (analyticsEvent is OpenedFromPushNotificationEvent openedFromPushNotificationEvent)
            {
                return SendOpenedFromPushNotificationEvent(openedFromPushNotificationEvent);
            }
            else if(analyticsEvent is Zaltanix.Core.Analytics.Events.MilestoneEvent milestoneEvent)
            {
                return SendMilestoneEvent(milestoneEvent);
            }

            return true;
        }

        private bool SendMilestoneEvent(Zaltanix.Core.Analytics.Events.MilestoneEvent milestoneEvent)
        {
            AppsFlyer.trackRichEvent(milestoneEvent.name, new Dictionary<string, string>());
            return true;
        }

        private bool SendBusinessEvent(BusinessEvent businessEvent)
        {
            string eventName = "af_purchase";
            var eventValues = new Dictionary<string, string>()
            {
                { "af_content_type", businessEvent.ItemType },
                { "af_content_id", businessEvent.ItemId },
                { "af_currency", businessEvent.Currency},
                { "af_quantity", 1.ToString() },
                { "af_revenue", businessEvent.Price.ToString(CultureInfo.InvariantCulture) }
            };

            AppsFlyer.trackRichEvent(eventName, eventValues);
            return true;
        }

        private bool SendDesignEvent(DesignEvent designEvent)
        {
            AppsFlyer.trackRichEvent(designEvent.Name.ToDashSeparated(), designEvent.Parameters as Dictionary<string,string>);
            return true;
        }

        private bool SendResourceEvent(ResourceEvent resourceEvent)
        {
            ResourceStaticModel resourceModel = GameStaticModel.GetResource(resourceEvent.ResourceType);

            if(resourceModel == null || !resourceModel.premium || resourceEvent.OperationType != ResourceEvent.EType.RESOURCE_SPENT)
                return true;

            string eventName = "af_spent_credits";
            var eventValues = new Dictionary<string, string>()
            {
                { "af_price", resourceEvent.ResourceAmount.ToString() },
                { "af_content_type", resourceEvent.ItemType },
                { "af_content_id", resourceEvent.ItemId },
            };

            AppsFlyer.trackRichEvent(eventName, eventValues);
            return true;
        }

        private bool SendLevelAchievedEvent(LevelAchievedEvent levelAchievedEvent)
        {
            string eventName = "af_level_achieved";
            var eventValues = new Dictionary<string, string>()
            {
                { "af_level", levelAchievedEvent.level.ToString() },
                { "af_score", levelAchievedEvent.score.ToString() },
            };
            AppsFlyer.trackRichEvent(eventName, eventValues);
            return true;
        }

        private bool SendCompleteRegistrationEvent(CompleteRegistrationEvent completeRegistrationEvent)
        {
            string eventName = "af_complete_registration";
            var eventValues = new Dictionary<string, string>();
            AppsFlyer.trackRichEvent(eventName, eventValues);
            return true;
        }

        private bool SendTutorialCompletionEvent(TutorialCompletionEvent tutorialCompletionEvent)
        {
            string eventName = "af_tutorial_completion";
            var eventValues = new Dictionary<string, string>()
            {
                { "af_success", tutorialCompletionEvent.success.ToString() },
                { "af_content_id", tutorialCompletionEvent.tutorialId },
            };
            AppsFlyer.trackRichEvent(eventName, eventValues);
            return true;
        }

        private bool SendCheckoutInitiatedEvent(CheckoutInitiatedEvent checkoutInitiatedEvent)
        {
            return true;
        }

        private bool SendRateEvent(RateEvent rateEvent)
        {
            string eventName = "af_rate";
            var eventValues = new Dictionary<string, string>()
            {
                { "af_rating_value", rateEvent.ratingValue.ToString() },
                { "af_content_type", rateEvent.contentType },
                { "af_content_id", rateEvent.contentId },
                { "af_max_rating_value", rateEvent.maxRatingValue.ToString() },
            };
            AppsFlyer.trackRichEvent(eventName, eventValues);
            return true;
        }

        private bool SendAchievementUnlockedEvent(AchievementUnlockedEvent achievementUnlockedEvent)
        {
            string eventName = "af_achievement_unlocked";
            var eventValues = new Dictionary<string, string>()
            {
                { "af_description", achievementUnlockedEvent.description },
            };
            AppsFlyer.trackRichEvent(eventName, eventValues);
            return true;
        }

        private bool SendSocialShareEvent(SocialShareEvent socialShareEvent)
        {
            string eventName = "af_share";
            var eventValues = new Dictionary<string, string>()
            {
                { "af_description", socialShareEvent.description },
            };
            AppsFlyer.trackRichEvent(eventName, eventValues);
            return true;
        }

        private bool SendSocialInviteEvent(SocialInviteEvent socialInviteEvent)
        {
            string eventName = "af_invite";
            var eventValues = new Dictionary<string, string>()
            {
                { "af_description", socialInviteEvent.description },
            };
            AppsFlyer.trackRichEvent(eventName, eventValues);
            return true;
        }

        private bool SendLoginEvent(LoginEvent loginEvent)
        {
            string eventName = "af_login";
            var eventValues = new Dictionary<string, string>();
            AppsFlyer.trackRichEvent(eventName, eventValues);
            return true;
        }

        private bool SendOpenedFromPushNotificationEvent(OpenedFromPushNotificationEvent openedFromPushNotificationEvent)
        {
            string eventName = "af_opened_from_push_notification";
            var eventValues = new Dictionary<string, string>();
            AppsFlyer.trackRichEvent(eventName, eventValues);
            return true;
        }
    }
}
