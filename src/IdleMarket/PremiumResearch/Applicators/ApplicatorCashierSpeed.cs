/*
 * Sets the cashier speed multiplier to 1 plus level times bonus; level 4 at 0.1 gives 1.4.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorCashierSpeed : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.cashierSpeedMutliplier = 1d + dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
