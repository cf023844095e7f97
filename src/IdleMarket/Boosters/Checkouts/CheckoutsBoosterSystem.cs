/*
 * Boosts the market's checkouts. It may fire once the shared delay has elapsed and at least one
 * built checkout has a long queue, and then starts a boost of BoostDuration on every built
 * checkout's controller.
 */
using System.Collections.Generic;

using Zaltanix.Core.Analytics;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.Messaging;

using zaltanix.corebase;

namespace Zaltanix.IdleMarket.Boosters.Checkouts
{
    public class CheckoutsBoosterSystem : GeneratorBoosterBaseSystem
    {
        public override bool CanBoost
        {
            get
            {
                bool availableQueues = false;
                foreach(GeneratorModel generator in MarketSystem.GetModel().zones.Values)
                {
                    // Count > 3 means 4 or more queued clients, the exact complement of the bus
                    // booster's under-4 rule, so a queue of 4 qualifies here but not for a bus.
                    if(generator.isCheckout && generator.IsBuilt && generator.queueCheckout.Count > 3)
                    {
                        availableQueues = true;
                    }
                }
                if(availableQueues == false)
                    return false;

                if(ElapsedTimeSinceLastBoost < DelayBetweenBoosts)
                    return false;

                return true;
            }
        }

        public override BoosterType BoosterType
        {
            get
            {
                return BoosterType.Checkouts;
            }
        }

        public CheckoutsBoosterSystem(IGameStaticModel staticModel,
                                      MarketSystem marketSystem,
                                      IMessageBus messageBus,
                                      IAnalyticsProvider analytics) : base(staticModel, marketSystem, messageBus, analytics)
        {

        }

        protected override void BoostImplementation(IEnumerable<GeneratorModel> zones)
        {
            // Every built checkout in the market model is boosted, not only those with long queues
            // checked in CanBoost.
            foreach(GeneratorModel model in MarketSystem.GetModel().zones.Values)
            {
                if(model.IsBuilt && model.isCheckout)
                {
                    MarketSystem.FindController(model.id).StartBoost(BoostDuration);
                }
            }
        }
    }
}
