// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): GameAnalytics writes each event and its values to the log.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source = 1,
        Sink = 2
    }

    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3
    }

    public enum GAErrorSeverity
    {
        Debug = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
        Critical = 5
    }

    public static class GameAnalytics
    {
        private static readonly Setup.Settings _settings = new Setup.Settings();

        public static Setup.Settings SettingsGA
        {
            get { return _settings; }
        }

        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("GameAnalytics.NewDesignEvent " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log("GameAnalytics.NewDesignEvent " + eventName + " " + eventValue);
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            Debug.Log("GameAnalytics.NewErrorEvent " + severity + " " + message);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Debug.Log("GameAnalytics.NewBusinessEventGooglePlay " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType
                + " receipt=" + receipt + " signature=" + signature);
        }

        /// <summary>
        /// Any currency is logged here; the GameAnalytics SDK rejects resource events whose
        /// currency is not declared in its resource currencies.
        /// </summary>
        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Debug.Log("GameAnalytics.NewResourceEvent " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            Debug.Log("GameAnalytics.NewProgressionEvent " + progressionStatus + " " + progression01 + " score=" + score);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            Debug.Log("GameAnalytics.NewProgressionEvent " + progressionStatus + " " + progression01 + ":" + progression02 + " score=" + score);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            Debug.Log("GameAnalytics.NewProgressionEvent " + progressionStatus + " " + progression01 + ":" + progression02 + ":" + progression03 + " score=" + score);
        }
    }
}

namespace GameAnalyticsSDK.Setup
{
    /// <summary>The SDK settings asset: the resource currencies the game declares.</summary>
    public class Settings
    {
        public List<string> ResourceCurrencies = new List<string>();
    }
}
