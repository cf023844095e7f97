/*
 * Sets the maximum video power-up count to level times bonus, rounded down; level 3 at 0.5 gives
 * 1.5, which becomes 1.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorVideoPowerUp : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.maxVideoPowerUp = Mathf.FloorToInt(dynamicModel.level * staticModel.bonus_per_level);
        }
    }
}
