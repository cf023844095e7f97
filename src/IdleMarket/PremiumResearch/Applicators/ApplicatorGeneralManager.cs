/*
 * Turns on the general manager flag; level and bonus are ignored, so any Apply enables it.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorGeneralManager : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel) =>
            _model.generalManagerAvaiable = true;
    }
}
