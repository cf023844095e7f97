/*
 * Spawns and tracks VIP persons and cars and pays out their rewards. Tick counts time only while
 * no VIP is tracked. Once ads are available, the money-vans tutorial is done and the randomized
 * delay has passed, it calls MarketSystem.CreateVIPCarWithPeople. CreatePerson draws a reward
 * tier, type and money multiplier from the evolution-specific VIP template, resets the spawn timer
 * with a tier-based delay, and asks the server for an amount on gems rewards. Claims pay gems
 * through a server claim call or money scaled by total production per second.
 */
using System;
using System.Collections.Generic;
using zaltanix.coreserver.calls;
using Zaltanix.Frameworks.Assertion.Systems;
using Zaltanix.Core.Analytics;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.VIP.Calls;
using zaltanix.video;
using UnityEngine;
using Zenject;
using Zaltanix.IdleMarket.Market;
using MoneyVans = Zaltanix.IdleMarket.Parking.MoneyVans;

namespace Zaltanix.IdleMarket.VIP
{
    public class VIPSystem
    {
        /// <summary>
        /// These members are injected after the constructor runs, so they cannot be used inside it.
        /// </summary>
        [Inject] private PremiumResearchRuntimeModel _premiumResearchRuntimeModel;
        [Inject] private PeopleSystem _peopleSystem;
        [Inject(Id = "gameplay")] protected GameObjectPool _gameplayPool;
        [Inject] protected TutorialSystem TutorialSystem { get; private set; }

        /// <summary>
        /// Same conditions as CanSpawnVIPCar but checks tracked persons instead of cars; Tick uses
        /// only the car variant.
        /// </summary>
        public bool CanSpawnVIPClient
        {
            get
            {
                if (!VideoSystem.IsVideoAvailable()) return false;
                if (!TutorialSystem.IsCompleted(ETutorial.MoneyVans)) return false;
                if (_persons.Count > 0) return false;
                return ElapsedTimeSinceLastSpawn >= NextSpawnDelay;
            }
        }

        public bool CanSpawnVIPCar
        {
            get
            {
                if (!VideoSystem.IsVideoAvailable()) return false;
                if (!TutorialSystem.IsCompleted(ETutorial.MoneyVans)) return false;
                if (_cars.Count > 0) return false;
                return ElapsedTimeSinceLastSpawn >= NextSpawnDelay;
            }
        }

        /// <summary>
        /// Tick pauses the spawn timer while this is false, so the delay counts only time during
        /// which no VIP person or car is tracked.
        /// </summary>
        public bool IsVIPZoneAvailable
        {
            get { return _persons.Count < 1 && _cars.Count < 1; }
        }

        public float ElapsedTimeSinceLastSpawn { get; private set; }
        public int NewestVIPClientId { get; private set; }
        public int NewestVIPCarId { get; private set; }
        public float InitialSpawnDelay { get; private set; }
        public float NextSpawnDelay { get; private set; }

        protected UISystem UiSystem { get; private set; }
        protected MarketSystem MarketSystem { get; private set; }
        protected MarketGameStaticModel StaticModel { get; private set; }
        protected CarVIPController.Factory CarFactory { get; private set; }
        protected CallFactory CallFactory { get; private set; }
        protected VideoAdSystem VideoSystem { get; private set; }
        protected IAssertionSystem Assert { get; private set; }

        /// <summary>
        /// Looked up on every access as "VIP_" plus the current evolution. On a miss it steps
        /// evolution down to 0 and then tries plain "VIP", and it can return null. With evolution 3
        /// and only VIP_1 defined, VIP_1 is used.
        /// </summary>
        protected MoneyVans.MoneyVanStaticModel VipTemplate
        {
            get
            {
                var carModelId = "VIP_" + MarketSystem.GetModel().evolution;
                var carStaticModel = StaticModel.GetMoneyVan(carModelId);

                if (carStaticModel == null)
                {
                    Debug.LogError("#VIP# No template found for " + carModelId + ".Using the last defined one.");

                    for (var evolution = MarketSystem.GetModel().evolution; evolution >= 0
                                                                            && carStaticModel == null; evolution--)
                    {
                        carStaticModel = StaticModel.GetMoneyVan("VIP_" + evolution);
                    }

                    if (carStaticModel == null)
                    {
                        Debug.LogError("#VIP# No previous template found. Trying to use the default one.");
                        carStaticModel = StaticModel.GetMoneyVan("VIP");
                        if (carStaticModel == null)
                            Debug.LogError(
                                "#VIP# No template found for VIP car, not even the default one. WTF has happened?!");
                    }
                }

                return carStaticModel;
            }
        }

        /// <summary>
        /// Active VIP persons and cars keyed by id; Add throws on a duplicate id.
        /// </summary>
        private readonly Dictionary<int, PeopleVIPController> _persons;
        private readonly Dictionary<int, CarVIPController> _cars;

        public VIPSystem(
            UISystem uiSystem,
            MarketSystem marketSystem,
            zaltanix.corebase.IGameStaticModel staticModel,
            CarVIPController.Factory carFactory,
            CallFactory callFactory,
            VideoAdSystem videoSystem,
            IAssertionSystem assert
        )
        {
            UiSystem = uiSystem;
            MarketSystem = marketSystem;
            // The as cast leaves StaticModel null if the injected model is not a
            // MarketGameStaticModel.
            StaticModel = staticModel as MarketGameStaticModel;
            CarFactory = carFactory;
            CallFactory = callFactory;
            VideoSystem = videoSystem;
            Assert = assert;
            _persons = new Dictionary<int, PeopleVIPController>();
            _cars = new Dictionary<int, CarVIPController>();
        }

        /// <summary>
        /// Before this runs NextSpawnDelay is 0, so a spawn could happen as soon as the other
        /// conditions hold.
        /// </summary>
        public void Init()
        {
            InitialSpawnDelay = VipTemplate.initialSpawnDelay;
            NextSpawnDelay = InitialSpawnDelay;
        }

        public void Tick(float deltaTime)
        {
            if (!IsVIPZoneAvailable) return;

            ElapsedTimeSinceLastSpawn += deltaTime;

            if (CanSpawnVIPCar) MarketSystem.CreateVIPCarWithPeople(1);
        }

        /// <summary>
        /// One random tier drives both the money multiplier and the next spawn delay, while the
        /// reward type is drawn separately. accumulatedCash is multiplier times total production
        /// per second: 30 × 12.5/s = 375.
        /// </summary>
        public PeopleVIPController CreatePerson(int id)
        {
            var reward = SelectRandomRewardTier(VipTemplate);
            
            var model = new PeopleModel
            {
                id = id,
                isVIP = true,
                reward = SelectRandomReward(VipTemplate),
                rewardVIPMoneyMultiplier = CalculateRandomVIPMoneyMultiplierReward(VipTemplate, reward),
            };
            
            model.accumulatedCash = model.rewardVIPMoneyMultiplier
                                    * MarketSystem.GetModel().TotalProductionPerSecond;
            
            var view = CreatePersonView();
            var person = new PeopleVIPController(MarketSystem, model, view, _peopleSystem, this);
            person.Initialize();
            
            // Restarts the spawn timer; Tick keeps it paused while this person is tracked.
            ElapsedTimeSinceLastSpawn = 0;
            NextSpawnDelay = CalculateRandomSpawnDelay(VipTemplate, reward);
            
            Debug.Log("#VIP# Creating VIP person " + id);
            _persons.Add(id, person);

            // The reply arrives later. If the reward already reads MoneyFromMissingGems by then,
            // the server amount is ignored; a zero amount, which is also what a failed call
            // reports, switches the reward to money.
            if (model.reward == PeopleModel.RewardType.Gems)
            {
                AskServerToCalculateGemsRewardAmount(
                    gemsAmount =>
                    {
                        var gemsCalculationFailed = model.reward == PeopleModel.RewardType.MoneyFromMissingGems;
                        var hasDrawnArGems = gemsAmount > 0;
                        if (gemsCalculationFailed)
                        {
                            Debug.LogError(
                                "#VIP# Server took too much time to calculate gems and money has been used instead. Ignoring gems from server.");

                            model.rewardVIPGems = 0;

                            return;
                        }

                        if (hasDrawnArGems)
                        {
                            model.rewardVIPGems = gemsAmount;
                        }
                        else
                        {
                            model.reward = PeopleModel.RewardType.MoneyFromMissingGems;
                            model.rewardVIPGems = 0;
                        }
                    });
            }

            NewestVIPClientId = id;
            return person;
        }

        public void ForceParkVIPCars()
        {
            foreach (var car in _cars.Values)
            {
                car.ForcePark();
            }
        }

        /// <summary>
        /// Unlike CreatePerson, this rolls no rewards and leaves the spawn timer alone; the car is
        /// built by CarFactory from a pooled view.
        /// </summary>
        public CarVIPController CreateCar(int id)
        {
            var model = new CarModel(id)
            {
                isVIP = true,
            };

            var view = CreateCarView();

            var person = CarFactory.Create(model, view);

            Debug.Log("#VIP# Creating VIP car " + id);
            _cars.Add(model.id, person);

            NewestVIPCarId = id;
            return person;
        }

        /// <summary>
        /// Returns null and logs for an unknown id.
        /// </summary>
        public PeopleVIPController FindPerson(int id)
        {
            PeopleVIPController person;

            if (!_persons.TryGetValue(id, out person))
                Debug.Log("#VIP# Unable to find VIP person with id " + id);

            return person;
        }

        public CarVIPController FindCar(int id)
        {
            CarVIPController car;

            if (!_cars.TryGetValue(id, out car))
                Debug.Log("#VIP# Unable to find VIP car with id " + id);

            return car;
        }

        /// <summary>
        /// The entry is removed before the view check, so a person without a view is still
        /// untracked; an existing view goes back to the gameplay pool.
        /// </summary>
        public void RemovePerson(int id)
        {
            var client = FindPerson(id);
            if (client == null) return;

            Debug.Log("Removing VIP person " + id);
            _persons.Remove(id);

            if (client.view == null) return;
            _gameplayPool.unloadObject(client.view.gameObject);
        }

        /// <summary>
        /// Also removes every passenger through RemovePerson; passengers not tracked as VIP only
        /// produce a log line.
        /// </summary>
        public void RemoveCar(int id)
        {
            var car = FindCar(id);
            if (car == null) return;

            if (car.Model != null && car.Model.peopleInside != null)
            {
                foreach (var personController in car.Model.peopleInside)
                {
                    RemovePerson(personController.GetId());
                }
            }

            Debug.Log("Removing VIP car " + id);
            _cars.Remove(id);
        }

        public bool IsVIPPerson(int id)
        {
            return _persons.ContainsKey(id);
        }

        public bool IsVIPCar(int id)
        {
            return _cars.ContainsKey(id);
        }

        public void ExitMarket(int id)
        {
            var client = FindPerson(id);
            client.GoToExit();
        }

        public void LeaveParking(int carId)
        {
            var car = FindCar(carId);
            if (car == null) return;

            car.ExitParking();
        }

        /// <summary>
        /// Multiplier times total production per second: 40 × 5/s = 200.
        /// </summary>
        public double CalculateMoneyReward(float multiplier)
        {
            return MarketSystem.GetModel().TotalProductionPerSecond * multiplier;
        }

        /// <summary>
        /// Each assertion returns false on failure and the claim stops. Rewards are paid per
        /// passenger, then the passengers are removed and the car leaves parking. A passenger that
        /// is not a PeopleVIPController becomes null through as, and ClaimClientReward rejects it.
        /// </summary>
        public void ClaimCarReward(int carId)
        {
            var car = FindCar(carId);
            if (!Assert.IsNotEqual(car, null, "No VIP car found when claiming the VIP car rewards."))
            {
                return;
            }

            if (!Assert.IsNotEqual(car.Model, null, "No VIP car model found when claiming the VIP car rewards."))
            {
                return;
            }

            foreach (var personController in car.Model.peopleInside)
            {
                ClaimClientReward(personController as PeopleVIPController);
            }

            car.RemovePeopleInside();
            car.ExitParking();
        }

        public void ClaimClientReward(PeopleVIPController personController)
        {
            if (!Assert.IsNotEqual(personController, null,
                    "No VIP person found when claiming the VIP car rewards"))
            {
                return;
            }

            // Gems are paid only when the server gave a positive amount; any other case, including
            // a gems reward whose amount is still 0, falls back to the money multiplier.
            if (personController.GetModel().reward == PeopleModel.RewardType.Gems
                && personController.GetModel().rewardVIPGems > 0)
            {
                ClaimGemsReward(personController);
            }
            else
            {
                ClaimMoneyReward(personController);
            }
        }

        /// <summary>
        /// Effects and the analytics event happen only on a successful reply; a failed claim shows
        /// and pays nothing.
        /// </summary>
        private void ClaimGemsReward(PeopleVIPController personController)
        {
            var call = CallFactory.Create<CallVIPGemsClaim>();
            call.Call(
                reply =>
                {
                    var gemsAmount = personController.GetModel().rewardVIPGems;

                    SendGemsAddedAnalytic(gemsAmount);
                    
                    UiSystem.Effects.ShowGemsExplosion();
                    UiSystem.Effects.AddGemsAnimated(gemsAmount, personController.view.VisualWorldPosition);
                },
                reply =>
                {
                    /// Do nothing when we fail
                });
        }

        private void ClaimMoneyReward(PeopleVIPController personController)
        {
            var model = personController.GetModel();
            if (!Assert.IsNotEqual(model, null, "No VIP person found when claiming the VIP car money rewards"))
            {
                return;
            }

            if (!Assert.IsNotEqual(UiSystem, null, "No UiSystem found when claiming the VIP car money rewards"))
            {
                return;
            }

            if (!Assert.IsNotEqual(UiSystem.Effects, null, "No Effects found when claiming the VIP car money rewards"))
            {
                return;
            }

            var money = CalculateMoneyReward(model.rewardVIPMoneyMultiplier);

            UiSystem.Effects.ShowMoneyExplosion();

            var view = personController.view;
            // Effects start from the world origin when the person has no view.
            var animationOrigin = Vector3.zero;
            if (view != null)
            {
                animationOrigin = view.VisualWorldPosition;
            }

            UiSystem.Effects.AddMoneyAnimated(money, animationOrigin);
        }

        /// <summary>
        /// Random.Range with ints excludes the upper bound, so the roll is 0 to 99 and
        /// cashProbability acts as a percentage: 70 gives Money on rolls 0 to 69.
        /// </summary>
        private static PeopleModel.RewardType SelectRandomReward(MoneyVans.MoneyVanStaticModel vipTemplate)
        {
            var cashProbability = vipTemplate.cashProbability;

            PeopleModel.RewardType type;
            if (UnityEngine.Random.Range(0, 100) < cashProbability)
            {
                type = PeopleModel.RewardType.Money;
            }
            else
            {
                type = PeopleModel.RewardType.Gems;
            }

            return type;
        }

        /// <summary>
        /// A failed call reports 0 gems, which CreatePerson treats like the server awarding none.
        /// </summary>
        private void AskServerToCalculateGemsRewardAmount(Action<int> onCalculated)
        {
            var call = CallFactory.Create<CallCalculateVIPGems>();
            call.Call(
                reply =>
                {
                    onCalculated.Invoke(call.prizeGems);
                },
                reply =>
                {
                    onCalculated.Invoke(0);
                });
        }

        /// <summary>
        /// Walks cumulative probabilities against a 0 to 99 roll: with [50, 30, 20], roll 65 passes
        /// 50 and falls under 80, giving tier 1. If the values sum below 100, high rolls fall
        /// through to the last tier.
        /// </summary>
        private static int SelectRandomRewardTier(MoneyVans.MoneyVanStaticModel vipTemplate)
        {
            var randomValue = UnityEngine.Random.Range(0, 100);

            var boundary = 0f;
            for (var i = 0; i < vipTemplate.probabilities.Length; i++)
            {
                boundary += vipTemplate.probabilities[i];

                if (randomValue < boundary)
                {
                    return i;
                }
            }

            return vipTemplate.probabilities.Length - 1;
        }

        /// <summary>
        /// Float Random.Range includes both bounds; the draw is then scaled by the premium research
        /// VIP multiplier, so 20 × 1.5 gives 30.
        /// </summary>
        private float CalculateRandomVIPMoneyMultiplierReward(MoneyVans.MoneyVanStaticModel vipTemplate, int tier)
        {
            var min = vipTemplate.minAmount[tier];
            var max = vipTemplate.maxAmount[tier];

            var rewardValue = UnityEngine.Random.Range(min, max);

            return rewardValue * _premiumResearchRuntimeModel.rewardVipMultiplier;
        }

        /// <summary>
        /// The tier from SelectRandomRewardTier indexes these delay arrays too, so they need an
        /// entry for every tier.
        /// </summary>
        private static float CalculateRandomSpawnDelay(MoneyVans.MoneyVanStaticModel vipTemplate, int tier)
        {
            var minDelay = vipTemplate.minSpawnDelay[tier];
            var maxDelay = vipTemplate.maxSpawnDelay[tier];

            var value = UnityEngine.Random.Range(minDelay, maxDelay);
            return value;
        }

        /// <summary>
        /// Views come from the gameplay pool by key, and RemovePerson returns person views to it.
        /// </summary>
        private PeopleVIPView CreatePersonView()
        {
            return _gameplayPool.Provide<PeopleVIPView>("PeopleVIPView");
        }

        private CarVIPView CreateCarView()
        {
            return _gameplayPool.Provide<CarVIPView>("CarVIPView");
        }

        /// <summary>
        /// Records the claimed gems as an added resource with fixed source labels.
        /// </summary>
        private void SendGemsAddedAnalytic(int gemsAmount)
        {
            var resourceEvent = new ResourceEvent(
                ResourceEvent.EType.AddedResource, "VIDEO",
                "VIP_CAR", gemsAmount, "gems");
            
            _analytics.SendEvent(resourceEvent);
        }

        [Inject] private IAnalyticsProvider _analytics;
    }
}
