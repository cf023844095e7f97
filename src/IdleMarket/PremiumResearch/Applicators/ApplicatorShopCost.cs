/*
 * Stores 1 minus level times bonus as the cost multiplier for the shop named in the static model,
 * replacing any earlier entry for that shop.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorShopCost : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.shopCostMultiplier[staticModel.shop] = 1f - dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
