/*
 * Forwards the game's analytics events to the Fabric Answers SDK. `SendEvent` is the single entry
 * point: it tests the event's runtime type and hands it to one private sender. Each sender builds
 * the attribute dictionary or arguments that the matching `Answers` logging call takes. The
 * lifecycle, currency and user-id members have empty bodies. The settings field is filled by
 * Zenject injection and is read on every send, so the provider must be resolved through the
 * container before events arrive.
 */
using System.Collections.Generic;
using Fabric.Answers;
using Zenject;

namespace Zaltanix.Core.Analytics
{
    public sealed class FabricAnalyticsProvider : IAnalyticsProvider 
    {
        /// <summary>
        /// Read at the start of each `SendEvent` call. It is null until Zenject injects it, so
        /// constructing this class with `new` and calling `SendEvent` would dereference null.
        /// </summary>
        [Inject]
        private AnalyticsSettings _analyticsSettings;
        
        /// <summary>
        /// Initialize, Pause and Resume do nothing here, so nothing depends on the order in which
        /// they are called.
        /// </summary>
        public void Initialize()
        {
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        /// <summary>
        /// The type tests run in a fixed order, and the first type that matches decides the sender.
        /// An event whose class derives from two of these types goes to the earlier one. Every path
        /// shown ends in true, including disabled analytics and unrecognised event types.
        /// </summary>
        public bool SendEvent(IEvent analyticsEvent)
        {
            // When analytics are switched off, the call reports success without sending anything,
            // so callers cannot tell a skipped event from a sent one.
            if(!_analyticsSettings.areAnalyticsEnabled)
                return true;
                
            ErrorEvent errorEvent = analyticsEvent as ErrorEvent;
            if (errorEvent != null)
            {
                // The cut is made on the event object itself, so the caller's instance also holds
                // the shortened text. For example, a 9000-character message is reduced to its
                // first 8191 characters.
                if (errorEvent.Message.Length > 8192)
                {
                    errorEvent.Message = errorEvent.Message.Substring (0, 8191);
                }

                return SendErrorEvent(errorEvent);
            }
                
            VideoAdEvent videoAdEvent = analyticsEvent as VideoAdEvent;
            if (videoAdEvent != null)
            {
                return SendVideoAdEvent(videoAdEvent);
            }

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

            // This branch does not return the sender's result. After sending, control continues
            // through the rate and achievement tests and then reaches the final `return true`.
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

            return true;
        }

        /// <summary>
        /// SetCurrencyCode and SetUserId ignore their arguments. Currency reaches Answers only
        /// through each purchase or checkout event's own field.
        /// </summary>
        public void SetCurrencyCode(string currencyCode)
        {
        }

        public void SetUserId(string userId)
        {
        }

        private bool SendErrorEvent(ErrorEvent errorEvent)
        {
            // Severity is converted to its string name so that the attribute value is text.
            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "severity", errorEvent.Severity.ToString() },
                { "message", errorEvent.Message },
            };

            Answers.LogCustom("Error", values);
            return true;
        }

        private bool SendVideoAdEvent(VideoAdEvent videoAdEvent)
        {
            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "action", videoAdEvent.action.ToString() },
                { "zone", videoAdEvent.zone },
                { "ad provider", videoAdEvent.adProvider },
            };

            Answers.LogCustom("video", values);
            return true;
        }

        private bool SendBusinessEvent(BusinessEvent businessEvent)
        {
            // The price is cast to decimal for the SDK. The success flag is always true, and
            // ItemId is passed in two argument positions.
            Answers.LogPurchase((decimal)businessEvent.Price, businessEvent.Currency, true, businessEvent.ItemId, businessEvent.ItemType, businessEvent.ItemId);
            return true;
        }

        /// <summary>
        /// Builds a custom event named after `designEvent.Name`. With Parameters {a: "x", b: null,
        /// value: "7"} and Value 3, the result is {a: "x", value: "7"}. With no parameters and
        /// Value null, an empty dictionary is still logged.
        /// </summary>
        private bool SendDesignEvent(DesignEvent designEvent)
        {
            string eventId = designEvent.Name;
            float? value = designEvent.Value;

            Dictionary<string,object> values = new Dictionary<string, object>();

            if(designEvent.Parameters != null)
            {
                foreach(string paramKey in designEvent.Parameters.Keys)
                {
                    // Null parameter values are skipped, and non-null values are cut to 100
                    // characters.
                    if(designEvent.Parameters[paramKey] == null)
                        continue;

                    string customAttributeValue = designEvent.Parameters[paramKey];
                    if(customAttributeValue.Length > 100)
                        customAttributeValue = customAttributeValue.Substring(0, 100);
                    values.Add(paramKey, customAttributeValue);
                }

                if(values != null)
                {
                    // A parameter already named "value" takes precedence. Otherwise Value is added
                    // even when it is null, because this branch does not check HasValue.
                    if(!values.ContainsKey("value"))
                        values.Add("value", designEvent.Value);
                }
            }
            else if(value.HasValue)
            {
                // Reached only when Parameters is null. Here "value" is added only if Value
                // actually holds a number.
                values.Add("value", designEvent.Value);
            }

            if(values != null)
                Answers.LogCustom(eventId, values);

            return true;
        }

        private bool SendResourceEvent(ResourceEvent resourceEvent)
        {
            // The operation type is sent as its enum name. The amount is passed as whatever type
            // `ResourceAmount` has.
            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "flow", resourceEvent.OperationType.ToString() },
                { "type", resourceEvent.ResourceType },
                { "amount", resourceEvent.ResourceAmount },
                { "item type", resourceEvent.ItemType },
                { "item id", resourceEvent.ItemId },
            };

            Answers.LogCustom("resource", values);
            return true;
        }

        private bool SendLevelAchievedEvent(LevelAchievedEvent levelAchievedEvent)
        {
            // Level 3 is logged as "level_3". The score is cast to double, and success is always
            // true.
            Answers.LogLevelEnd("level_" + levelAchievedEvent.level.ToString(), (double)levelAchievedEvent.score, true);
            return true;
        }

        private bool SendCompleteRegistrationEvent(CompleteRegistrationEvent completeRegistrationEvent)
        {
            // Uses only constant arguments; no field of the event is read.
            Answers.LogLogin("registration", true);
            return true;
        }

        private bool SendTutorialCompletionEventEvent(TutorialCompletionEvent tutorialCompletionEvent)
        {
            // Tutorial id "intro" becomes "tutorial_intro". The score is 1 when the tutorial
            // succeeded and 0 when it failed, and the same flag is passed as the success argument.
            Answers.LogLevelEnd("tutorial_" + tutorialCompletionEvent.tutorialId, (tutorialCompletionEvent.success ? 1 : 0), tutorialCompletionEvent.success);
            return true;
        }

        private bool SendCheckoutInitiatedEvent(CheckoutInitiatedEvent checkoutInitiatedEvent)
        {
            // The payment flag is sent as 1 or 0 rather than a bool. The checkout call passes a
            // quantity of 1.
            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "content type", checkoutInitiatedEvent.itemType },
                { "item id", checkoutInitiatedEvent.itemId },
                { "payment info available", (checkoutInitiatedEvent.isPaymentInfoAvailable ? 1 : 0) },
            };

            Answers.LogStartCheckout((decimal)checkoutInitiatedEvent.price, checkoutInitiatedEvent.currency, 1, values);
            return true;
        }

        private bool SendRateEvent(RateEvent rateEvent)
        {

            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "max rating value", rateEvent.maxRatingValue },
            };

            // The rating is truncated to int. contentId fills two argument positions, and the
            // maximum rating travels in the extra attributes.
            Answers.LogRating((int)rateEvent.ratingValue, rateEvent.contentId, rateEvent.contentType, rateEvent.contentId, values);
            return true;
        }

        private bool SendAchievementUnlockedEvent(AchievementUnlockedEvent achievementUnlockedEvent)
        {
            // Every achievement is logged under the same event name, and only its description is
            // sent as an attribute.
            string achievementName = "Achievement unlocked";

            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "description", achievementUnlockedEvent.description },
            };

            Answers.LogCustom(achievementName, values);
            return true;
        }
    }
}
