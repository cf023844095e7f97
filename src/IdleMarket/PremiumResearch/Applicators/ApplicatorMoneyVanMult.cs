/*
 * Sets the money van multiplier to 1 plus level times bonus; level 2 at 0.25 gives 1.5.
 */
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Market;
using Zaltanix.Kernel;
using Zenject;

namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorMoneyVanMult : ApplicatorBase
    {
        [Inject] private MarketSystem _marketSystem;
        [Inject] private IMessageBusGlobalSubscriber _messageBus;

        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.moneyVanMultiplier = 1 + dynamicModel.level * staticModel.bonus_per_level;

            // The event is sent after the model is written, so listeners that read the model see
            // the new multiplier.
            _messageBus.Notify(new MoneyVanPremiumPurchasedEvent());
            
        }
    }
}
