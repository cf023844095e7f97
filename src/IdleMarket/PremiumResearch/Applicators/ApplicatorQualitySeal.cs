/*
 * Sets the quality seal flag on the shared model; level and bonus play no part.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorQualitySeal : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel) =>
            _model.qualitySeal = true;
    }
}
