/*
 * Offers the shops booster once at least one shop is built and the wait has passed; the boost runs
 * BoostDuration seconds on the controller of each built shop.
 */
using System.Collections.Generic;

using Zaltanix.Core.Analytics;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.Messaging;

using zaltanix.corebase;

namespace Zaltanix.IdleMarket.Boosters.Shops
{
    public class ShopsBoosterSystem : GeneratorBoosterBaseSystem
    {
        public override bool CanBoost
        {
            get
            {
                // Scans every generator, and a single built shop is enough.
                bool builtShops = false;
                foreach(GeneratorModel generator in MarketSystem.GetModel().zones.Values)
                {
                    if(generator.isShop && generator.IsBuilt)
                    {
                        builtShops = true;
                    }
                }
                if(builtShops == false)
                    return false;

                // The wait since the last boost or dismiss has not run out yet.
                if(ElapsedTimeSinceLastBoost < DelayBetweenBoosts)
                    return false;

                return true;
            }
        }

        public override BoosterType BoosterType
        {
            get
            {
                return BoosterType.Shops;
            }
        }

        public ShopsBoosterSystem(IGameStaticModel staticModel,
                                  MarketSystem marketSystem,
                                  IMessageBus messageBus,
                                  IAnalyticsProvider analytics) : base(staticModel, marketSystem, messageBus, analytics)
        {

        }

        protected override void BoostImplementation(IEnumerable<GeneratorModel> zones)
        {
            foreach(GeneratorModel model in zones)
            {
                if(model.IsBuilt && model.isShop)
                {
                    // Each controller is looked up by generator id and boosted for BoostDuration
                    // seconds, e.g. 30.
                    MarketSystem.FindController(model.id).StartBoost(BoostDuration);
                }
            }
        }
    }
}
