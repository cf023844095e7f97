/*
 * Forwards selected analytics events to the Facebook SDK. SendEvent returns at once when analytics
 * are disabled in the injected settings. Otherwise it casts the event to each supported type in a
 * fixed order and calls the matching handler, and the resource handler reads resource data from
 * the injected game static model. Initialize, SetUserId, SetCurrencyCode, Pause and Resume do
 * nothing. Events matching no type end with true, as do calls that throw.
 */
using System.Collections.Generic;
using Zaltanix.Core.Analytics.Events;
using zaltanix.corebase;
using zaltanix.resources;
using Facebook.Unity;
using Zenject;

namespace Zaltanix.Core.Analytics
{
    public sealed class FacebookAnalyticsProvider : IAnalyticsProvider 
    {
        /// <summary>
        /// Filled by injection. Only the resource handler reads it, to look up whether a resource
        /// is premium.
        /// </summary>
        [Inject]
        private IGameStaticModel _gameStaticModel;
        /// <summary>
        /// Read on every SendEvent call as the on and off switch for this provider.
        /// </summary>
        [Inject]
        private AnalyticsSettings _analyticsSettings;

        public void Initialize()
        {
        }

        private void OnInitializationFinished()
        {
        }

        private void RegisterAppActivation()
        {
        }

        public void SetUserId(string userId)
        {
        }

        public void SetCurrencyCode(string currencyCode)
        {
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public bool SendEvent(IEvent analyticsEvent)
        {
            // With analytics disabled the call still reports success, so callers cannot tell a
            // skipped event from a sent one.
            if(!_analyticsSettings.areAnalyticsEnabled)
                return true;
                
            // An exception from a handler or an SDK call is caught and discarded, and the method
            // falls through to return true.
            try {
                BusinessEvent businessEvent = analyticsEvent as BusinessEvent;
                if (businessEvent != null)
                {
                    return SendBusinessEvent(businessEvent);
                }

                DesignEvent designEvent = analyticsEvent as DesignEvent;
                if (designEvent != null)
                {
                    return SendDesignEvent(designEvent);
                }

                ResourceEvent resourceEvent = analyticsEvent as ResourceEvent;
                if (resourceEvent != null)
                {
                    return SendResourceEvent(resourceEvent);
                }

                LevelAchievedEvent levelAchievedEvent = analyticsEvent as LevelAchievedEvent;
                if (levelAchievedEvent != null)
                {
                    return SendLevelAchievedEvent(levelAchievedEvent); 
                }

                CompleteRegistrationEvent completeRegistrationEvent = analyticsEvent as CompleteRegistrationEvent;
                if (completeRegistrationEvent != null)
                {
                    return SendCompleteRegistrationEvent(completeRegistrationEvent); 
                }

                TutorialCompletionEvent tutorialCompletionEvent = analyticsEvent as TutorialCompletionEvent;
                if (tutorialCompletionEvent != null)
                {
                    return SendTutorialCompletionEventEvent(tutorialCompletionEvent); 
                }

                CheckoutInitiatedEvent checkoutInitiatedEvent = analyticsEvent as CheckoutInitiatedEvent;
                if (checkoutInitiatedEvent != null)
                {
                    SendCheckoutInitiatedEvent(checkoutInitiatedEvent); 
                }
                
                RateEvent rateEvent = analyticsEvent as RateEvent;
                if (rateEvent != null)
                {
                    return SendRateEvent(rateEvent); 
                }
                
                AchievementUnlockedEvent achievementUnlockedEvent = analyticsEvent as AchievementUnlockedEvent;
                if (achievementUnlockedEvent != null)
                {
                    return SendAchievementUnlockedEvent(achievementUnlockedEvent); 
                }

                Zaltanix.Core.Analytics.Events.MilestoneEvent milestoneEvent = analyticsEvent as Zaltanix.Core.Analytics.Events.MilestoneEvent;
                if (milestoneEvent != null)
                {
                    return SendMilestoneEvent(milestoneEvent);
                }

            } catch { }

            return true;
        }

        private bool SendMilestoneEvent(Zaltanix.Core.Analytics.Events.MilestoneEvent milestoneEvent)
        {
            return true;
        }

        private bool SendBusinessEvent(BusinessEvent businessEvent)
        {
            // The purchase is logged as a single item. The currency goes both to LogPurchase and
            // into the parameters, next to the item type and id.
            var purchaseParameters = new Dictionary<string, object>()
            {
                { AppEventParameterName.NumItems, 1 },
                { AppEventParameterName.ContentType, businessEvent.ItemType },
                { AppEventParameterName.ContentID, businessEvent.ItemId },
                { AppEventParameterName.Currency, businessEvent.Currency }
            };

            FB.LogPurchase(businessEvent.Price, businessEvent.Currency, purchaseParameters);

            return true;
        }

        private bool SendDesignEvent(DesignEvent designEvent)
        {
            string eventId = designEvent.Name;
            float? value = designEvent.Value;

            // The is check fails on null, so a design event whose Parameters is null or is not a
            // Dictionary<string, object> returns false.
            if(!(designEvent.Parameters is Dictionary<string,object>))
                return false;

            return true;
        }

        private bool SendResourceEvent(ResourceEvent resourceEvent)
        {
            int amount = resourceEvent.ResourceAmount;

            ResourceStaticModel res = _gameStaticModel.GetResource(resourceEvent.ResourceType);
            
            // Only spending a resource that the static model marks premium gets past this check.
            // An unknown resource type, a non-premium resource or a Generate operation returns
            // true here.
            if(res == null || !res.premium || resourceEvent.OperationType != ResourceEvent.EType.Spend)
                return true;

            var editParams = new Dictionary<string, object>
            {
                {AppEventParameterName.ContentType, resourceEvent.ItemType},
                {AppEventParameterName.ContentID, resourceEvent.ItemId }
            };

            return true;
        }

        private bool SendLevelAchievedEvent(LevelAchievedEvent levelAchievedEvent)
        {
            var editParams = new Dictionary<string, object>
            {
                {"fb_level" , levelAchievedEvent.level }
            };

            return true;
        }

        private bool SendCompleteRegistrationEvent(CompleteRegistrationEvent completeRegistrationEvent)
        {
            // Registration is logged by event name alone, with no parameters.
            FB.LogAppEvent(AppEventName.CompletedRegistration);
            return true;
        }

        private bool SendTutorialCompletionEventEvent(TutorialCompletionEvent tutorialCompletionEvent)
        {
            // The success flag is sent as 1 or 0, and the tutorial id is sent as the content id.
            var paramaters = new Dictionary<string, object>
            {
                { AppEventParameterName.Success, (tutorialCompletionEvent.success ? 1 : 0) },
                { AppEventParameterName.ContentID, tutorialCompletionEvent.tutorialId },
            };

            FB.LogAppEvent(
                AppEventName.TutorialCompletion, 
                parameters: paramaters);

            return true;
        }

        private bool SendCheckoutInitiatedEvent(CheckoutInitiatedEvent checkoutInitiatedEvent)
        {
            // Payment info availability is sent as 1 or 0. The price goes to LogAppEvent as the
            // event's value, not as a parameter.
            var paramaters = new Dictionary<string, object>
            {
                { AppEventParameterName.NumItems, 1 },
                { AppEventParameterName.ContentType, checkoutInitiatedEvent.itemType },
                { AppEventParameterName.ContentID, checkoutInitiatedEvent.itemId },
                { AppEventParameterName.Currency, checkoutInitiatedEvent.currency },
                { AppEventParameterName.PaymentInfoAvailable, (checkoutInitiatedEvent.isPaymentInfoAvailable ? 1 : 0) },
            };

            FB.LogAppEvent(
                AppEventName.InitiatedCheckout,
                checkoutInitiatedEvent.price,
                paramaters);

            return true;
        }

        private bool SendRateEvent(RateEvent rateEvent)
        {
            int ratingValue = (rateEvent.ratingValue == EPurchaseRatingValue.GOOD ? 1 : 0);

            var paramaters = new Dictionary<string, object>
            {
                { AppEventParameterName.ContentType, rateEvent.contentType },
                { AppEventParameterName.ContentID, rateEvent.contentId },
                { AppEventParameterName.MaxRatingValue, rateEvent.maxRatingValue },
            };

            return true;
        }

        private bool SendAchievementUnlockedEvent(AchievementUnlockedEvent achievementUnlockedEvent)
        {
            var paramaters = new Dictionary<string, object>
            {
                { AppEventParameterName.Description, achievementUnlockedEvent.description },
            };

            return true;
        }
    }
}
