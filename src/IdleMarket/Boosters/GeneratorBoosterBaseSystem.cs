/*
 * Each booster moves through three states: waiting, offered (IsBoosterAvailable) and active
 * (IsBoosterActive). Tick counts down an active boost, or else adds to the wait and counts down an
 * open offer. MakeAvailable opens an offer, Boost starts the boost through the subclass's
 * BoostImplementation, and Dismiss or an expired offer closes it. Boost and Dismiss both restart
 * the wait with a new random delay, and the steps post bus events, analytics events or both.
 */
using System.Collections.Generic;

using Zaltanix.Core.Analytics;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.Messaging;

using zaltanix.corebase;

using Random = UnityEngine.Random;

namespace Zaltanix.IdleMarket.Boosters
{
    /// <summary>
    /// A booster that speeds up generators for BoostDuration seconds (the booster's min_value).
    /// It is offered when CanBoost holds, stays offered for show_time seconds and, once used or
    /// dismissed, waits a random delay between min_delay and max_delay before the next offer.
    /// </summary>
    public abstract class GeneratorBoosterBaseSystem
    {
        protected readonly MarketGameStaticModel StaticModel;
        protected readonly MarketSystem MarketSystem;
        protected readonly IMessageBus MessageBus;
        protected readonly IAnalyticsProvider Analytics;

        /// <summary>
        /// Null until Init loads it; the delays, the show time and BoostDuration all read it.
        /// </summary>
        private BoosterStaticModel BoosterStaticModel;

        public abstract bool CanBoost { get; }

        public abstract BoosterType BoosterType { get; }

        /// <summary>
        /// Grows only while no boost runs, and Boost and Dismiss reset it; subclasses compare it
        /// with DelayBetweenBoosts in CanBoost.
        /// </summary>
        public float ElapsedTimeSinceLastBoost
        {
            get;
            private set;
        }

        public float DelayBetweenBoosts
        {
            get;
            private set;
        }

        public float BoostDuration
        {
            get
            {
                return BoosterStaticModel.min_value;
            }
        }

        public float BoosterAvailableRemainingTime
        {
            get;
            private set;
        }

        public float BoostRemainingTime
        {
            get;
            private set;
        }

        public bool IsBoosterAvailable
        {
            get;
            private set;
        }

        public bool IsBoosterActive
        {
            get;
            private set;
        }

        public bool CanBecomeAvailable
        {
            get
            {
                // Never while an offer is open or a boost runs, and only when the subclass allows
                // it.
                return IsBoosterAvailable == false && IsBoosterActive == false && CanBoost;
            }
        }

        protected GeneratorBoosterBaseSystem(IGameStaticModel staticModel,
                                             MarketSystem marketSystem,
                                             IMessageBus messageBus,
                                             IAnalyticsProvider analytics)
        {
            // A model of another type gives null here, and Init then reads from it.
            this.StaticModel = staticModel as MarketGameStaticModel;
            this.MarketSystem = marketSystem;
            this.MessageBus = messageBus;
            this.Analytics = analytics;
        }

        public void Init()
        {
            // The key is the upper-case type name, e.g. SHOPS.
            this.BoosterStaticModel = StaticModel.GetBooster(BoosterType.ToString().ToUpper());

            IsBoosterAvailable = false;
            IsBoosterActive = false;
            ElapsedTimeSinceLastBoost = 0;
            // The first offer waits min_delay; later waits are random.
            DelayBetweenBoosts = BoosterStaticModel.min_delay;
        }

        public void Tick(float deltaTime)
        {
            // While a boost runs only its countdown moves, and the wait and offer timers pause.
            // The next delay was drawn in Boost, so a 30 s boost and a 60 s delay put the next
            // offer at least 90 s after the boost began.
            if(IsBoosterActive)
            {
                BoostRemainingTime -= deltaTime;
                if(BoostRemainingTime <= 0)
                {
                    IsBoosterActive = false;
                    MessageBus.Notify<BoosterFinishedEvent>(new BoosterFinishedEvent(BoosterType));
                }
                return;
            }

            // The wait keeps counting while an offer is open, though CanBecomeAvailable stays
            // false until the offer closes.
            ElapsedTimeSinceLastBoost += deltaTime;
            if(IsBoosterAvailable)
            {
                BoosterAvailableRemainingTime -= deltaTime;
                if(BoosterAvailableRemainingTime <= 0)
                {
                    // An expired offer is dismissed just like a player's dismiss, with the same
                    // event and analytics.
                    Dismiss();
                }
            }
        }

        public void MakeAvailable()
        {
            IsBoosterAvailable = true;
            BoosterAvailableRemainingTime = BoosterStaticModel.show_time;

            SendAnalytic("Shown");
        }

        public void Boost()
        {
            IsBoosterActive = true;
            BoostRemainingTime = BoostDuration;

            // Closes the offer and draws the next delay before the boost is applied.
            PrepareForNextBoost();

            // Every generator of the market model is handed over, and the subclass picks which
            // ones to boost.
            BoostImplementation(MarketSystem.GetModel().zones.Values);

            MessageBus.Notify<BoosterStartedEvent>(new BoosterStartedEvent(BoosterType));

            SendAnalytic("Video Watched");
        }

        public void Dismiss()
        {
            PrepareForNextBoost();

            MessageBus.Notify<BoosterDismissedEvent>(new BoosterDismissedEvent(BoosterType));

            SendAnalytic("Dismissed");
        }

        protected abstract void BoostImplementation(IEnumerable<GeneratorModel> zones);

        private void PrepareForNextBoost()
        {
            BoosterAvailableRemainingTime = BoosterStaticModel.show_time;
            IsBoosterAvailable = false;
            ElapsedTimeSinceLastBoost = 0;
            // Unity's float Random.Range, e.g. 60 and 120 give any wait from 60 to 120 s.
            DelayBetweenBoosts = Random.Range(BoosterStaticModel.min_delay, BoosterStaticModel.max_delay);
        }

        private void SendAnalytic(string action)
        {
            // For example, a shown shops offer sends Shown, tagged Boosters and SHOPS.
            DesignEvent analyticsEvent = new DesignEvent(action,
                                                         null,
                                                         new string[] {"Boosters", BoosterType.ToString().ToUpper()});
            Analytics.SendEvent(analyticsEvent);
        }
    }
}
