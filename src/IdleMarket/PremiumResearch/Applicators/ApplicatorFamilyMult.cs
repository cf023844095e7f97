/*
 * Sets the two-people-inside probability to level times bonus, with no base of 1, so level 0 gives
 * 0.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorFamilyMult : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.probailityTwoPeopleInside = staticModel.bonus_per_level * dynamicModel.level;
        }
    }
}
