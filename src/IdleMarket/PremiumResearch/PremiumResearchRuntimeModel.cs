/*
 * Holds the values that premium research applicators write. Multipliers start at 1, so research
 * that has not been applied has no effect.
 */
using System.Collections.Generic;

namespace Zaltanix.IdleMarket.PremiumResearch
{
    public class PremiumResearchRuntimeModel
    {
        public float peopleSpeedMultiplier = 1;
        public double cashierSpeedMutliplier = 1;
        public float cashierCostMultiplier = 1;
        /// <summary>
        /// Starts at 0 rather than 1 because it is a probability set directly to level times bonus.
        /// </summary>
        public float probailityTwoPeopleInside;
        public float salaryReduction = 1;
        public float evolutionMultiplier = 1;
        public float rewardVipMultiplier = 1;
        public int maxVideoPowerUp = 0;
        public bool generalManagerAvaiable = false;
        public bool qualitySeal;

        public float moneyVanMultiplier = 1;

        /// <summary>
        /// Per-shop values are keyed by shop name; read them through the getters below, which
        /// supply the default.
        /// </summary>
        internal Dictionary<string, double> shopCostMultiplier = new Dictionary<string, double>();
        internal Dictionary<string, double> shopSpeedMultiplier = new Dictionary<string, double>();

        /// <summary>
        /// A shop with no applied research returns 1; a null shop name throws from the dictionary
        /// lookup.
        /// </summary>
        public double GetCostMultiplier(string shop)
        {
            if (shopCostMultiplier.TryGetValue(shop, out var m))
            {
                return m;
            }
            return 1;
        }

        public double GetSpeedMultiplier(string shop)
        {
            if (shopSpeedMultiplier.TryGetValue(shop, out var m))
            {
                return m;
            }
            return 1;
        }
    }
}
