/*
 * Base for premium research effects: each subclass writes a level-scaled value into the injected
 * shared runtime model.
 */
using Zenject;

namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public abstract class ApplicatorBase
    {
        [Inject]
        protected PremiumResearchRuntimeModel _model;

        public abstract void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel);

    }
}
