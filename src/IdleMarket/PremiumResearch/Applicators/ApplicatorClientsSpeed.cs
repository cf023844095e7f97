/*
 * Sets the shared people speed multiplier to 1 plus level times bonus; level 2 at 0.1 gives 1.2.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorClientsSpeed : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.peopleSpeedMultiplier = 1 + dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
