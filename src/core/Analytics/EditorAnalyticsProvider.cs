/*
 * Writes analytics events to the Unity console instead of sending them anywhere, so event content
 * can be checked in the editor. The public SendEvent tests the event against each known type in
 * turn and passes it to a private overload that formats one log entry for that type. Initialize,
 * SetUserId, SetCurrencyCode, Pause and Resume do nothing.
 */
using UnityEngine;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.Core.Analytics
{
    public class EditorAnalyticsProvider : IAnalyticsProvider 
    {
        public void Initialize() {}

        public void SetUserId(string userId) {}

        public void SetCurrencyCode(string currencyCode) {}

        public void Pause() {}

        public void Resume() {}

        public bool SendEvent(IEvent analyticsEvent)
        {
            // The type checks run in order and the first match wins. An event of any type not
            // listed falls through to false, the only false result this class gives.
            if(analyticsEvent is DesignEvent)
                return SendEvent(analyticsEvent as DesignEvent);
            
            if(analyticsEvent is ResourceEvent)
                return SendEvent(analyticsEvent as ResourceEvent);
            
            if(analyticsEvent is ErrorEvent)
                return SendEvent(analyticsEvent as ErrorEvent);

            if(analyticsEvent is BusinessEvent)
                return SendEvent(analyticsEvent as BusinessEvent);

            if(analyticsEvent is Zaltanix.Core.Game.Analytics.Events.ProgressEvent)
                return SendEvent(analyticsEvent as Zaltanix.Core.Game.Analytics.Events.ProgressEvent);

            if (analyticsEvent is Zaltanix.Core.Analytics.Events.MilestoneEvent)
                return SendEvent(analyticsEvent as Zaltanix.Core.Analytics.Events.MilestoneEvent);

            return false;
        }

        private bool SendEvent(Zaltanix.Core.Analytics.Events.MilestoneEvent milestoneEvent)
        {
            string logString = $"#Analytics# Milestone -> {milestoneEvent.id}";

            Debug.Log(logString);

            return true;
        }

        private bool SendEvent(DesignEvent designEvent)
        {
            string logString;
            // Categories come first, formatted by ToReadableString with a slash separator, then
            // one more slash and the name. When Categories is null the name stands alone.
            if(designEvent.Categories!= null)
                logString = $"#Analytics#Design -> {designEvent.Categories.ToReadableString("/")}/{designEvent.Name}";
            else
                logString = $"#Analytics#Design -> {designEvent.Name}";
            
            // Each parameter is added on its own line as key:value, below the header line.
            if(designEvent.Parameters != null)
            {
                foreach(var pair in designEvent.Parameters)
                {
                    logString += $"\n{pair.Key}" + ":" + $"{pair.Value}" ;
                }
            }
            
            if(designEvent.Value != null)
                logString += $"\n{designEvent.Value}";

            Debug.Log(logString);

            return true;
        }

        private bool SendEvent(ResourceEvent resourceEvent)
        {
            // Only Generate logs as a plus sign; every other operation type logs as a minus. So 5
            // Gold generated reads +5 Gold.
            string operation = resourceEvent.OperationType == ResourceEvent.EType.Generate ? "+" : "-";
            Debug.Log($"#Analytics#Resource -> {operation}{resourceEvent.ResourceAmount} {resourceEvent.ResourceType} in {resourceEvent.ItemId} ({resourceEvent.ItemType})");
            return true;
        }

        private bool SendEvent(ErrorEvent errorEvent)
        {
            // LogError makes analytics errors show as errors in the console, not as plain log
            // lines.
            Debug.LogError($"#Analytics#Error -> {errorEvent.Name}: {errorEvent.Message}");
            return true;
        }

        private bool SendEvent(BusinessEvent businessEvent)
        {
            Debug.Log($"#Analytics#Business -> Purchased {businessEvent.ItemId} ({businessEvent.ItemType}) for {businessEvent.PriceString} ");
            return true;
        }

        private bool SendEvent(Zaltanix.Core.Game.Analytics.Events.ProgressEvent progressEvent)
        {
            string logString = $"#Analytics#Progress -> {progressEvent.status} - {progressEvent.world}";
            
            // Level and phase are each added only when present, giving world, world/level or
            // world/level/phase.
            if(progressEvent.HasLevel)
                logString+= $"/{progressEvent.level}";

            if(progressEvent.HasPhase)
                logString+= $"/{progressEvent.phase}";

            // N0 adds group separators and drops decimals, so a score of 12345 prints as 12,345
            // under an English culture.
            logString+= $" with score {progressEvent.score:N0}";

            Debug.Log(logString);

            return true;
        }
    }
}
