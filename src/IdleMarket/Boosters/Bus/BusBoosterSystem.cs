/*
 * Schedules and runs the bus booster. Tick accumulates time since the last bus and, while the
 * offer is shown, counts down its display time; both stop while a bus is active. MakeAvailable
 * shows the offer, and Dismiss or SpawnBus close it, both re-rolling the delay to the next one
 * through PrepareForNextBoost. SpawnBus builds a controller, model and pooled view under a
 * generated id in Buses, and the controller calls Destroy with that id once it leaves the map.
 * Init must run first because it loads the booster configuration the timers read.
 */
using System;
using System.Collections.Generic;

using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.Generators;
using zaltanix.corebase;


using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Zaltanix.IdleMarket.Boosters.Bus
{
    public class BusBoosterSystem : IDisposable
    {
        protected readonly MarketGameStaticModel StaticModel;
        protected readonly MarketSystem MarketSystem;
        protected readonly IMessageBus MessageBus;
        /// <summary>
        /// Live buses keyed by model Id; entries are added in Create and removed in Destroy.
        /// </summary>
        protected readonly Dictionary<String, Bus> Buses;
        protected readonly GameObjectPool Pool;
        protected readonly IAnalyticsProvider Analytics;

        private BoosterStaticModel BoosterStaticModel;

        private AudioSystem _audioSystem;

        protected struct Bus
        {
            public BusBoosterController Controller;
            public BusBoosterView View;
            public BusBoosterModel Model;
        }

        public float ElapsedTimeSinceLastSpawn
        {
            get;
            private set;
        }

        public float BoosterAvailableRemainingTime
        {
            get;
            private set;
        }

        public float TimeForNextBus
        {
            get
            {
                // Goes negative once the delay has passed: a delay of 60 with 75 elapsed gives
                // -15.
                return DelayBetweenBuses - ElapsedTimeSinceLastSpawn;
            }
        }

        private int _busesCount = 0;

        /// <summary>
        /// True only if some built checkout has fewer than 4 clients queued and the delay has
        /// elapsed; the loop does not stop early, but the result is the same.
        /// </summary>
        public bool CanSpawnBus
        {
            get
            {
                bool availableQueues = false;
                foreach(GeneratorModel generator in MarketSystem.GetModel().zones.Values)
                {
                    if(generator.isCheckout && generator.IsBuilt && generator.queueCheckout.Count < 4)
                    {
                        availableQueues = true;
                    }
                }
                if(availableQueues == false)
                    return false;

                if(ElapsedTimeSinceLastSpawn < DelayBetweenBuses)
                    return false;

                return true;
            }
        }

        public float DelayBetweenBuses
        {
            get;
            private set;
        }

        public bool IsBoosterAvailable
        {
            get;
            private set;
        }

        /// <summary>
        /// The offer can be shown only when a bus could spawn and no offer is already up.
        /// </summary>
        public bool CanBecomeAvailable
        {
            get
            {
                return CanSpawnBus && IsBoosterAvailable == false;
            }
        }

        public bool IsBoosterActive
        {
            get;
            private set;
        }




        public BusBoosterSystem(IGameStaticModel staticModel,
                                MarketSystem marketSystem,
                                [Inject(Id = "gameplay")] GameObjectPool pool,
                                IMessageBus messageBus,
                                IAnalyticsProvider analytics,
                                AudioSystem audioSystem)
        {
            this.StaticModel = staticModel as MarketGameStaticModel;
            this.MarketSystem = marketSystem;
            this.Analytics = analytics;
            this.Pool = pool;
            this.MessageBus = messageBus;
            this._audioSystem = audioSystem;
            Buses = new Dictionary<string, Bus>();
        }

        /// <summary>
        /// Resets the id counter so ids restart at BUS_0, and uses the configured minimum as the
        /// first delay instead of a random one.
        /// </summary>
        public void Init()
        {
            this.BoosterStaticModel = StaticModel.GetBooster("BUS");

            _busesCount = 0;

            ElapsedTimeSinceLastSpawn = 0;
            DelayBetweenBuses = BoosterStaticModel.min_delay;
        }



        public void Tick(float deltaTime)
        {
            // Timers stand still while a bus is on the map. Otherwise, an offer shown with a
            // show_time of 10 is dismissed on the first tick that brings its remaining time to 0
            // or below.
            if(IsBoosterActive == false)
            {
                ElapsedTimeSinceLastSpawn += deltaTime;
                if(IsBoosterAvailable == true)
                {
                    BoosterAvailableRemainingTime -= deltaTime;
                    if(BoosterAvailableRemainingTime <= 0)
                    {
                        Dismiss();
                    }
                }
            }
        }



        public int CalculateRandomRewardAmount()
        {
            return Random.Range(BoosterStaticModel.min_value, BoosterStaticModel.max_value);
        }



        /// <summary>
        /// Starts the display countdown from show_time; Tick dismisses the offer if it is not taken
        /// in time.
        /// </summary>
        public void MakeAvailable()
        {
            IsBoosterAvailable = true;
            BoosterAvailableRemainingTime = BoosterStaticModel.show_time;

            DesignEvent analyticsEvent = new DesignEvent("Shown",
                                                         null,
                                                         new string[] {"Boosters", "BUS"});
            Analytics.SendEvent(analyticsEvent);
        }



        public void SpawnBus(int clientsCount)
        {
            // Active is set first so Tick stops counting, and the timers are reset before the bus
            // starts moving; the flag stays set until OnBusLeavesMap.
            IsBoosterActive = true;

            PrepareForNextBoost();

            BusBoosterController controller = Create(clientsCount);
            controller.OnLeavesMap = OnBusLeavesMap;
            controller.GoToMarket();

            MessageBus.Notify<BoosterStartedEvent>(new BoosterStartedEvent(BoosterType.Bus));

            DesignEvent analyticsEvent = new DesignEvent("Video Watched",
                                                         null,
                                                         new string[] {"Boosters", "BUS"});
            Analytics.SendEvent(analyticsEvent);
        }



        public void Dismiss()
        {
            PrepareForNextBoost();

            MessageBus.Notify<BoosterDismissedEvent>(new BoosterDismissedEvent(BoosterType.Bus));

            DesignEvent analyticsEvent = new DesignEvent("Dismissed",
                                                         null,
                                                         new string[] {"Boosters", "BUS"});
            Analytics.SendEvent(analyticsEvent);
        }



        /// <summary>
        /// Shared by SpawnBus and Dismiss: it hides the offer, restarts the elapsed time and draws
        /// a new delay between min_delay and max_delay, so TimeForNextBus starts from the full new
        /// delay.
        /// </summary>
        private void PrepareForNextBoost()
        {
            BoosterAvailableRemainingTime = BoosterStaticModel.show_time;
            IsBoosterAvailable = false;
            ElapsedTimeSinceLastSpawn = 0;
            DelayBetweenBuses = Random.Range(BoosterStaticModel.min_delay, BoosterStaticModel.max_delay);
        }

        /// <summary>
        /// The controller, model and pooled view are created, bound together and registered under
        /// one id; Buses.Add throws if that id is already present.
        /// </summary>
        private BusBoosterController Create(int clientsCount)
        {
            Bus bus = new Bus();

            string id = GenerateUniqueId();

            bus.Controller = CreateController();
            bus.Model = CreateModel(id, clientsCount);
            bus.View = CreateView();

            bus.Controller.BindTo(bus.Model, bus.View);

            Buses.Add(bus.Model.Id, bus);

            return bus.Controller;
        }

        /// <summary>
        /// Ids are sequential (BUS_0, BUS_1, ...) from a counter that only Init resets.
        /// </summary>
        private string GenerateUniqueId()
        {
            string id = "BUS_" + _busesCount;
            _busesCount += 1;
            return id;
        }

        private BusBoosterController CreateController()
        {
            BusBoosterController controller = new BusBoosterController(this, _audioSystem);
            return controller;
        }

        private BusBoosterModel CreateModel(string id, int clientsCount)
        {
            BusBoosterModel model = new BusBoosterModel(id, clientsCount);
            return model;
        }

        private BusBoosterView CreateView()
        {
            BusBoosterView view = Pool.Provide<BusBoosterView>("BusBoosterView");
            view.transform.position = MarketSystem.parkingController.CarSpawnPoint;
            return view;
        }






        public BusBoosterController FindController(string id)
        {
            Bus bus = FindBus(id);
            return bus.Controller;
        }

        public BusBoosterModel FindModel(string id)
        {
            Bus bus = FindBus(id);
            return bus.Model;
        }

        public BusBoosterView FindView(string id)
        {
            Bus bus = FindBus(id);
            return bus.View;
        }


        /// <summary>
        /// For a missing id this logs a warning and returns a default Bus whose members are all
        /// null.
        /// </summary>
        private Bus FindBus(string id)
        {
            Bus bus;
            if(Buses.TryGetValue(id, out bus) == false)
            {
                Debug.LogWarning("No bus with id " + id + " was found.");
            }
            return bus;
        }






        public Vector3[] CreatePathForBusEntry()
        {
            return MarketSystem.parkingController.CreatePathForBusEntry();
        }

        public Vector3[] CreatePathForBusExit()
        {
            return MarketSystem.parkingController.CreatePathForBusExit();
        }

        public PeopleController CreateClient() 
        {
            return MarketSystem.PeopleSystem.CreateNormalClient();
        }






        /// <summary>
        /// Called from the controller's Dispose after the bus exits; the view goes back to the pool
        /// and the entry leaves Buses.
        /// </summary>
        public void Destroy(string id)
        {
            Bus bus = FindBus(id);

            DestroyController(bus.Controller);
            DestroyModel(bus.Model);
            DestroyView(bus.View);

            Buses.Remove(id);
        }

        private void DestroyController(BusBoosterController controller)
        {
        }

        private void DestroyModel(BusBoosterModel model)
        {
        }

        private void DestroyView(BusBoosterView view)
        {
            Pool.unloadObject(view.gameObject);
        }



        public void Dispose()
        {
            // Keys are copied first because Destroy removes entries, and removing from a
            // dictionary while enumerating it would throw.
            List<string> ids = new List<string>(Buses.Keys);
            foreach(string id in ids)
            {
                Destroy(id);
            }
        }



        /// <summary>
        /// Runs before the controller disposes itself; clearing the active flag lets Tick resume
        /// the timers for the next bus.
        /// </summary>
        private void OnBusLeavesMap()
        {
            IsBoosterActive = false;
            MessageBus.Notify<BoosterFinishedEvent>(new BoosterFinishedEvent(BoosterType.Bus));
        }
    }
}
