/*
 * Sets the evolution multiplier to 1 plus level times bonus; level 3 at 0.2 gives 1.6.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorEvolutionMult : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.evolutionMultiplier = 1 + dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
