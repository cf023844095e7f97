/*
 * Turns the app's analytics events into GameAnalytics SDK calls. Initialize rewrites the SDK's
 * configured resource currency names into letters-only form, and SendResourceEvent cleans each
 * event's resource type the same way, so both sides use letters-only names. SendEvent returns at
 * once when analytics are disabled, then hands the event to one handler per event type. Design,
 * video ad and milestone events all become GameAnalytics design events with colon-separated ids.
 */
using Zenject;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GameAnalyticsSDK;
using UnityEngine;

namespace Zaltanix.Core.Analytics
{
    public sealed class GameAnalyticsProvider : IAnalyticsProvider 
    {
        /// <summary>
        /// _regex accepts only non-empty strings made entirely of ASCII letters. _cleanRegex
        /// matches each single character that is not one, so that character can be removed.
        /// </summary>
        private static readonly Regex _regex = new Regex(@"^[a-zA-Z]+$");
        private static readonly Regex _cleanRegex = new Regex(@"[^a-zA-Z]");

        [Inject]
        private AnalyticsSettings _analyticsSettings; 
        
        public void Initialize()
        {
            // Invalid entries are overwritten in the list the SDK settings return. For example,
            // gold_2 becomes gold, and an id with no letters at all, such as 123, becomes an empty
            // string.
            List<string> resources = GameAnalytics.SettingsGA.ResourceCurrencies;

            for(int i = 0; i <resources.Count;i++)
            {
                if(!IsValidResourceId(resources[i]))
                {
                    Debug.LogWarning($"Resource {resources[i]} has no valid format for GA. Generating a valid name.");
                    resources[i] = GenerateValidResourceId(resources[i]);
                }
            }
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
            // Disabled analytics count as success, the same as a sent event.
            if(!_analyticsSettings.areAnalyticsEnabled)
                return true;
                
            DesignEvent designEvent = analyticsEvent as DesignEvent;
            if (designEvent != null)
            {
                return SendDesignEvent(designEvent);
            }
            
            BusinessEvent businessEvent = analyticsEvent as BusinessEvent;
            if (businessEvent != null)
            {
                return SendBusinessEvent(businessEvent);
            }

            ResourceEvent resourceEvent = analyticsEvent as ResourceEvent;
            if(resourceEvent != null)
            {
                return SendResourceEvent(resourceEvent);
            }

            ErrorEvent errorEvent = analyticsEvent as ErrorEvent;
            if (errorEvent != null)
            {
                // A message longer than 8192 characters is cut to its first 8191 before sending.
                // The event object itself is changed, so the caller also sees the shortened
                // message.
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

            Zaltanix.Core.Game.Analytics.Events.ProgressEvent progressEvent = analyticsEvent as Zaltanix.Core.Game.Analytics.Events.ProgressEvent;
            if (progressEvent != null)
            {
                return SendProgressEvent(progressEvent);
            }

            Zaltanix.Core.Analytics.Events.MilestoneEvent milestoneEvent = analyticsEvent as Zaltanix.Core.Analytics.Events.MilestoneEvent;
            if (milestoneEvent != null)
            {
                return SendMilestoneEvent(milestoneEvent);
            }

            // An event matching none of the handled types is dropped and still reported as
            // success.
            return true;
        }

        private bool SendErrorEvent(ErrorEvent errorEvent)
        {
            GameAnalytics.NewErrorEvent(ToErrorSeverity(errorEvent.Severity), errorEvent.Message);
            return true;
        }

        private bool SendDesignEvent(DesignEvent designEvent)
        {
            string eventId = GenerateDesignEventName(designEvent);
            
            // A value, when present, is sent with the id; otherwise the id is sent alone.
            if(designEvent.Value.HasValue)
            {
                float val = (float)designEvent.Value.Value;
                GameAnalytics.NewDesignEvent(eventId, val);
            }          
            else
                GameAnalytics.NewDesignEvent(eventId);

            return true;
        }

        private bool SendBusinessEvent(BusinessEvent businessEvent)
        {
            // The price is scaled to hundredths and rounded to an integer, so 4.99 gives 499.
            int amount = UnityEngine.Mathf.RoundToInt(businessEvent.Price*100);

            // Spaces are removed and each & becomes And, so Gems & Coins turns into GemsAndCoins.
            string formattedItemId = businessEvent.ItemId.Replace(" ", string.Empty);
            formattedItemId = formattedItemId.Replace("&", "And");

            // Business events always go through the Google Play variant, together with the receipt
            // and signature from the event.
            GameAnalytics.NewBusinessEventGooglePlay(
                businessEvent.Currency,
                amount,
                businessEvent.ItemType,
                formattedItemId,
                businessEvent.Screen,
                businessEvent.Receipt,
                businessEvent.Signature);

            return true;
        }

        private bool SendResourceEvent(ResourceEvent resourceEvent)
        {
            GAResourceFlowType flowType = ToFlowType(resourceEvent.OperationType);
            // The resource type gets the same letters-only cleaning Initialize applies to the
            // configured names, so gold_2 is reported as gold.
            string resource = GenerateValidResourceId(resourceEvent.ResourceType);

            GameAnalytics.NewResourceEvent(
                flowType,
                resource,
                (float)resourceEvent.ResourceAmount,
                resourceEvent.ItemType,
                resourceEvent.ItemId);
            return true;
        }


        private bool SendVideoAdEvent(VideoAdEvent videoAdEvent)
        {
            StringBuilder builder = new StringBuilder();
            
            // The id is built as action:second:name. For AD_PROVIDER_REQUESTED with provider P,
            // zone Z and name N, the result is AD_PROVIDER_REQUESTED:P:Z:N. For QUIZ_ADS with name
            // N, the result is QUIZ_ADS:Statistics:N.
            builder.Append(videoAdEvent.action);

            VideoAdEvent.VIDEO_AD_EVENT_ACTION action = videoAdEvent.action;

            if (action == VideoAdEvent.VIDEO_AD_EVENT_ACTION.AD_PROVIDER_REQUESTED)
            {
                builder.Append(":").Append(videoAdEvent.adProvider);	
            }

            if (action == VideoAdEvent.VIDEO_AD_EVENT_ACTION.QUIZ_ADS || 
            action == VideoAdEvent.VIDEO_AD_EVENT_ACTION.GIFT_ADS || 
            action == VideoAdEvent.VIDEO_AD_EVENT_ACTION.WATCH_MORE_ADS)
            {
                builder.Append(":").Append("Statistics");
            }
            else
            {
                builder.Append(":").Append(videoAdEvent.zone);
            }
            
            builder.Append(":");
            builder.Append(videoAdEvent.Name);
        
        
            GameAnalytics.NewDesignEvent(builder.ToString());

            return true;
        }

        private bool SendProgressEvent(Zaltanix.Core.Game.Analytics.Events.ProgressEvent progressEvent)
        {
            GAProgressionStatus gaStatus = ConvertToGAStatus(progressEvent.status);

            // Statuses other than Complete, Fail and Start map to Undefined. Such an event is not
            // sent, and the method returns false.
            if(gaStatus == GAProgressionStatus.Undefined)
                return false;   

            // Phase is checked first, so an event with a phase is sent with world, level and phase
            // even if HasLevel is false.
            if(progressEvent.HasPhase)
                GameAnalytics.NewProgressionEvent(gaStatus, progressEvent.world, progressEvent.level, progressEvent.phase, progressEvent.score);
            else if(progressEvent.HasLevel)
                GameAnalytics.NewProgressionEvent(gaStatus, progressEvent.world, progressEvent.level, progressEvent.score);
            else
                GameAnalytics.NewProgressionEvent(gaStatus, progressEvent.world, progressEvent.score);

            return true;
        }

        private bool SendMilestoneEvent(Zaltanix.Core.Analytics.Events.MilestoneEvent milestoneEvent)
        {
            GameAnalytics.NewDesignEvent(GenerateMilestoneEventName(milestoneEvent), milestoneEvent.value);
            return true;
        }

        private GAProgressionStatus ConvertToGAStatus(Game.Analytics.Events.ProgressEvent.EStatus status)
        {
            switch (status)
            {
                case Zaltanix.Core.Game.Analytics.Events.ProgressEvent.EStatus.Complete:
                    return GAProgressionStatus.Complete;

                case Zaltanix.Core.Game.Analytics.Events.ProgressEvent.EStatus.Fail:
                    return GAProgressionStatus.Fail;

                case Zaltanix.Core.Game.Analytics.Events.ProgressEvent.EStatus.Start:
                    return GAProgressionStatus.Start;

                default:
                    return GAProgressionStatus.Undefined;
            }
        }
        /// <summary>
        /// Each category is followed by a colon, so categories Shop and Gems with the name Buy give
        /// Shop:Gems:Buy. With null categories the name is used alone.
        /// </summary>
        private string GenerateDesignEventName(DesignEvent designEvent)
        {
            StringBuilder builder = new StringBuilder();
            if(designEvent.Categories!= null)
            {
                foreach(string category in designEvent.Categories)
                {
                    builder.Append(category);
                    builder.Append(":");
                }
            }
            
            builder.Append(designEvent.Name);
            return builder.ToString();
        }

        private static string GenerateMilestoneEventName(Zaltanix.Core.Analytics.Events.MilestoneEvent milestoneEvent)
        {
            StringBuilder builder = new StringBuilder();
            if (milestoneEvent.categories != null)
            {
                foreach (string category in milestoneEvent.categories)
                {
                    builder.Append(category);
                    builder.Append(":");
                }
            }

            builder.Append(milestoneEvent.name);
            return builder.ToString();
        }

        private GAResourceFlowType ToFlowType(ResourceEvent.EType type)
        {
            switch(type)
            {
                case ResourceEvent.EType.Generate:    
                    return GAResourceFlowType.Source;
                
                case ResourceEvent.EType.Spend:
                    return GAResourceFlowType.Sink;
                    
                default:
                    // Any type other than Generate or Spend throws InvalidCastException. SendEvent
                    // does not catch it, so it reaches the caller.
                    throw new System.InvalidCastException("No defined cast from " + type + " to type GAResourceFlowType");
            }
        }

        private GAErrorSeverity ToErrorSeverity(ErrorEvent.ESeverity severity)
        {
            switch (severity)
            {
                case Zaltanix.Core.Analytics.ErrorEvent.ESeverity.Critical:
                return GAErrorSeverity.Critical;
                case Zaltanix.Core.Analytics.ErrorEvent.ESeverity.Debug:
                return GAErrorSeverity.Debug;
                case Zaltanix.Core.Analytics.ErrorEvent.ESeverity.Error:
                return GAErrorSeverity.Error;
                case Zaltanix.Core.Analytics.ErrorEvent.ESeverity.Info:
                return GAErrorSeverity.Info;
                case Zaltanix.Core.Analytics.ErrorEvent.ESeverity.Warning:
                return GAErrorSeverity.Warning;
            }

            // Severities not listed above fall back to Error.
            return GAErrorSeverity.Error;
        }

        public static bool IsValidResourceId(string resourceId)
        {
            return _regex.IsMatch(resourceId);
        }

        public static string GenerateValidResourceId(string resourceId)
        {
            return _cleanRegex.Replace(resourceId, "");
        }
    }
}
