/*
 * Sets the cashier cost multiplier to 1 minus level times bonus; level 3 at 0.05 gives 0.85.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorCashierCost : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.cashierCostMultiplier = 1 - dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
