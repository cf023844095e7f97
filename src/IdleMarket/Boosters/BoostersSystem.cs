/*
 * Each tick advances the bus booster and then shops and checkouts, and offers any booster that can
 * become available. An offer is answered through WatchVideoForBooster or DismissBooster. A watched
 * video leads to a consume call whose reply amount goes to GiveBoost: the bus spawns with that
 * amount, and the others start their own timed boost. Init has to run before Tick, since the
 * generator boosters read their static data there.
 */
using System.Collections.Generic;

using Zaltanix.IdleMarket.Boosters.Bus;
using Zaltanix.IdleMarket.Boosters.Checkouts;
using Zaltanix.IdleMarket.Boosters.Shops;
using Zaltanix.IdleMarket.Calls;
using Zaltanix.Messaging;

using zaltanix.coreserver.calls;
using zaltanix.video;

namespace Zaltanix.IdleMarket.Boosters
{
    /// <summary>
    /// Runs the bus, shops and checkouts boosters. A booster that can become available is offered
    /// (BoosterAvailableEvent); its video, once watched and consumed on the server, gives the boost,
    /// and a failed video, a refused consume or a dismiss drops the offer.
    /// </summary>
    public class BoostersSystem
    {
        protected readonly BusBoosterSystem BusBooster;
        protected readonly VideoAdSystem VideoSystem;
        protected readonly CallFactory CallFactory;
        protected readonly IMessageBus MessageBus;

        private readonly List<GeneratorBoosterBaseSystem> _generatorBoosters;

        public BoostersSystem(BusBoosterSystem busBooster,
                              CheckoutsBoosterSystem checkoutsBooster,
                              ShopsBoosterSystem shopsBooster,
                              VideoAdSystem videoSystem,
                              CallFactory callFactory,
                              IMessageBus messageBus)
        {
            this.BusBooster = busBooster;
            this.VideoSystem = videoSystem;
            this.CallFactory = callFactory;
            this.MessageBus = messageBus;
            // Only shops and checkouts are in this list; the bus goes through BusBooster, so each
            // lookup below handles Bus first.
            _generatorBoosters = new List<GeneratorBoosterBaseSystem> { shopsBooster, checkoutsBooster };
        }

        public void Init()
        {
            BusBooster.Init();
            foreach(GeneratorBoosterBaseSystem booster in _generatorBoosters)
            {
                booster.Init();
            }
        }

        /// <summary>
        /// Each booster is ticked before its check, so a wait that ends this tick is offered in the
        /// same tick, at most once per booster.
        /// </summary>
        public void Tick(float deltaTime)
        {
            BusBooster.Tick(deltaTime);
            if(BusBooster.CanBecomeAvailable)
            {
                BusBooster.MakeAvailable();
                // The state is set before the event, so a generator booster is not offered again
                // on the next tick while its offer stands.
                MessageBus.Notify<BoosterAvailableEvent>(new BoosterAvailableEvent(BoosterType.Bus));
            }

            foreach(GeneratorBoosterBaseSystem booster in _generatorBoosters)
            {
                booster.Tick(deltaTime);
                if(booster.CanBecomeAvailable)
                {
                    booster.MakeAvailable();
                    MessageBus.Notify<BoosterAvailableEvent>(new BoosterAvailableEvent(booster.BoosterType));
                }
            }
        }

        /// <summary>
        /// The bus brings a random number of customers between min_value and max_value; shops and
        /// checkouts give their boost duration.
        /// </summary>
        public int CalculateRandomRewardAmount(BoosterType boosterType)
        {
            if(boosterType == BoosterType.Bus)
            {
                return BusBooster.CalculateRandomRewardAmount();
            }

            // The lookup finds the shops or checkouts booster, e.g. min_value 30 gives 30.
            return (int)FindGeneratorBooster(boosterType).BoostDuration;
        }

        public void WatchVideoForBooster(BoosterType boosterType, int amount)
        {
            // For example, Checkouts gives CHECKOUTS: the video placement is BOOSTER_CHECKOUTS,
            // and the same key is sent as boost_id.
            string boosterId = boosterType.ToString().ToUpper();

            VideoSystem.ShowVideo("BOOSTER_" + boosterId, success =>
            {
                if(!success)
                {
                    // An unwatched video ends the offer and starts the wait before the next one.
                    DismissBooster(boosterType);
                    return;
                }

                CallConsumeBoost call = CallFactory.Create<CallConsumeBoost>();
                call.boostId = boosterId;
                call.requestedAmount = amount;
                // On success the reply's amount, not the requested one, is passed on; shops and
                // checkouts ignore it and use their own duration. A failed call ends the offer.
                call.Call(
                    reply => GiveBoost(boosterType, call.amount),
                    reply => DismissBooster(boosterType));
            });
        }

        public void DismissBooster(BoosterType boosterType)
        {
            if(boosterType == BoosterType.Bus)
            {
                BusBooster.Dismiss();
                return;
            }

            FindGeneratorBooster(boosterType).Dismiss();
        }

        private void GiveBoost(BoosterType boosterType, int amount)
        {
            if(boosterType == BoosterType.Bus)
            {
                BusBooster.SpawnBus(amount);
                return;
            }

            FindGeneratorBooster(boosterType).Boost();
        }

        private GeneratorBoosterBaseSystem FindGeneratorBooster(BoosterType boosterType)
        {
            // List.Find gives null when no booster has the type.
            return _generatorBoosters.Find(booster => booster.BoosterType == boosterType);
        }
    }
}
