using Zaltanix.Core.Analytics;
using Zaltanix.Frameworks.Achievements.Model;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.Achievements.Systems
{
    /// <summary>
    /// Unlocks the game's achievements once: the unlock is kept on the device, sent to analytics
    /// and reported to the platform under the id its container gives. A name the platform does
    /// not have is not unlocked.
    /// </summary>
    public class AchievementSystem : IAchievementSystem
    {
        private const string UnlockedKeyPrefix = "ACHIEVEMENT_UNLOCKED/";

        [Inject] private IAchievementsContainer _container;
        [Inject] private IAnalyticsProvider _analytics;

        public bool IsUnlocked(string id)
        {
            return PlayerPrefs.GetInt(UnlockedKeyPrefix + id) == 1;
        }

        public void Unlock(string id)
        {
            string nativeId = _container.GetAchivementNativeId(id);
            if (string.IsNullOrEmpty(nativeId))
            {
                Debug.Log("#Achievements# No platform achievement for " + id + ". Not unlocking it.");
                return;
            }

            PlayerPrefs.SetInt(UnlockedKeyPrefix + id, 1);
            Debug.Log("#Achievements# Unlocked " + id + " (" + nativeId + ")");

            _analytics.SendEvent(new AchievementUnlockedEvent(id));

            Social.ReportProgress(nativeId, 100.0, success =>
            {
                Debug.Log("#Achievements# Platform report of " + id + (success ? " done." : " failed."));
            });
        }
    }
}
