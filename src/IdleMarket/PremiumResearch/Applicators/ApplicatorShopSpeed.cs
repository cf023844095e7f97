/*
 * Computes a per-shop speed multiplier of 1 minus level times bonus, stores it under the static
 * model's shop key and asks the MarketSystem to refresh that zone's visuals.
 */
using Zaltanix.IdleMarket.Market;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorShopSpeed : ApplicatorBase
    {
        [Inject] private MarketSystem _marketSystem;
        
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            double multiplier = 1f - dynamicModel.level * staticModel.bonus_per_level;

            // A zero or negative result, such as level 10 at 0.1, is logged and dropped, leaving
            // the earlier multiplier and visuals untouched.
            if (multiplier <= 0)
            {
                Debug.LogError("Setting shop speed below 0, this is an error");
                return;
            }
            
            _model.shopSpeedMultiplier[staticModel.shop] = multiplier;
            
            if (_marketSystem != null)
            {
                _marketSystem.RefreshZoneVisuals(staticModel.shop);
            }
        }
    }
}
