/*
 * Runs the market side of the game on the MarketModel passed to Init, and exposes calls that move
 * money, zones, queues and people through that model. Purchases such as levels, employees and
 * research first check and subtract the model's money. They then update statistics, achievements
 * and visuals and publish events on the message bus. Tick advances every generator controller by
 * the given time and toggles the manager notification. SimulateMarketProduction estimates offline
 * earnings by splitting the absent time into managed, video-boosted and unmanaged spans, then
 * spawns parked clients and moves part of the earnings onto them as carried value. Init must run
 * before any member that reads the model.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Zenject;
using DG.Tweening;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Frameworks.Achievements.Systems;
using zaltanix.corebase.user;
using Zaltanix.IdleMarket.Audio;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Config;
using Zaltanix.IdleMarket.ElevatorVisitors;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Model.Dto;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.PathFinding;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.IdleMarket.Saves;
using Zaltanix.IdleMarket.ScriptableObjects;
using Zaltanix.IdleMarket.Service;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Views;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.VIP;
using Zaltanix.Messaging;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace Zaltanix.IdleMarket.Market
{
    public class MarketSystem : MonoBehaviour
    {
        /// <summary>
        /// Deactivated during Init.
        /// </summary>
        [SerializeField] private Timer _timer;

        [SerializeField] private MarketView _view;

        /// <summary>
        /// Shows the floating money amount at a client's position when AddMoney pays out.
        /// </summary>
        [SerializeField] public MarketVisualFeedbackSystem VisualFeedback;

        [Inject] private MarketGameStaticModel _marketStaticModel;

        [Inject] private AudioSystem _audioSystem;

        [Inject] private IAchievementSystem _achievementSystem;

        [Inject] public PeopleSystem PeopleSystem;

        /// <summary>
        /// Supplies generator controller objects in RefreshGeneratorControllers and takes them back
        /// in DeleteAllGenerators.
        /// </summary>
        [Inject(Id = "gameplay")] private GameObjectPool _gameplayPool;

        [Inject(Id = "localplayer")]
        protected MarketGameDynamicModel GameDynamicModel { get; private set; }

        [Inject] private CheckoutSystem _checkoutSystem;

        [Inject] private PathFindingSystem _pathFindingSystem;

        [Inject] private CarSystem _carSystem;

        [Inject] private SaveSystem _saveSystem;

        [Inject] private QuestController _questController;

        [Inject(Id = "localplayer")]
        protected UserModel UserModel { get; private set; }

        [Inject]
        protected IMessageBus MessageBus { get; private set; }

        [Inject]
        protected UISystem _uiSystem;

        /// <summary>
        /// Null until Init runs, so every member that reads the model assumes Init has already been
        /// called.
        /// </summary>
        private MarketModel _model;
        /// <summary>
        /// Within this class the flag gates client spawning in PopulateMarket; Init turns it on and
        /// EnableCarSpawn and DisableCarSpawn toggle it.
        /// </summary>
        public bool IsCarSpawnEnabled { get; private set; }

        /// <summary>
        /// Offline simulation window in seconds when the GENERAL_MANAGER premium research is owned.
        /// </summary>
        public const int PRO_MANAGER_TIME = 36000;

        /// <summary>
        /// Offline window in seconds without the manager; Init uses the same 7200 seconds when it
        /// repairs negative money.
        /// </summary>
        public const int FREE_MANAGER_TIME = 7200;

        public MarketView View
        {
            get { return _view; }
        }



        /// <summary>
        /// Read from the model, so it is only valid after Init.
        /// </summary>
        public ParkingController parkingController
        {
            get { return _model.parkingController; }
        }
        public bool IsSubscribedToEvents { get; private set; }

        /// <summary>
        /// Picks the managed window that SimulateMarketProduction uses: 7200 without the manager
        /// research and 36000 with it.
        /// </summary>
        public int GeneralManagerTime
        {
            get
            {
                if (!HasGeneralManager) return FREE_MANAGER_TIME;
                return PRO_MANAGER_TIME;
            }
        }


        /// <summary>
        /// True once the GENERAL_MANAGER premium research exists in the player's dynamic model; it
        /// also decides whether RefreshMarketVisuals shows the manager in the office.
        /// </summary>
        public bool HasGeneralManager
        {
            get { return GameDynamicModel.GetPremiumResearch("GENERAL_MANAGER") != null; }
        }

        public int PeoplePurchasingInMarketCount => PeopleSystem.PeoplePurchasingCount;

        /// <summary>
        /// True when at least one shop zone is unbuilt, unlocked and affordable. Tick reads it on
        /// every call, so all zones are scanned each time.
        /// </summary>
        public bool CanBuildNewShop
        {
            get
            {
                foreach (GeneratorModel zone in _model.zones.Values)
                {
                    if (zone.isShop && !zone.IsBuilt && IsShopUnlocked(zone.id) && _model.money >= zone.BuildCost)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reads the BAKERY zone with the dictionary indexer, so a model without that key throws.
        /// It only compares money to the build cost and does not check whether the bakery is
        /// already built.
        /// </summary>
        public bool CanBuildBakery
        {
            get
            {
                GeneratorModel bakery = _model.zones["BAKERY"];
                return _model.money >= bakery.BuildCost;
            }
        }

        public void Init(MarketModel model)
        {
            IsCarSpawnEnabled = true;
            _model = model;
            _view.Init(model);
            // The multiplier is rebuilt as the product of the multipliers of evolution levels 1
            // through evolution. For example, evolution 2 with multipliers 2 and 3 gives 6, and
            // evolution 0 leaves 1. BuyEvolution does not touch it, so it is recomputed only here.
            _model.evolutionMultiplier = 1;
            for (int i = 0; i < _model.evolution; i++)
            {
                _model.evolutionMultiplier *= _marketStaticModel.GetMarketEvolutionFor(i + 1).multiplier;
            }

            // Hands quests this system and the player model. AddToStatistic and SetStatistic later
            // call back into this controller.
            _questController.Init(this, GameDynamicModel);
            _timer.gameObject.SetActive(false);
            // Negative money is replaced rather than added to: it becomes TotalProductionPerSecond
            // times 7200 seconds. For example, 5 per second gives 36000.
            if (_model.money < 0)
            {
                Debug.LogError(
                    "#Market# Found money lower than 0. This should not happen. Resetting money. Simulating 2 hours of production.");
                _model.money = CalculateEarnedMoneyByDuration(FREE_MANAGER_TIME);
            }

            // Sent last, after the model, view, quests and money are set up.
            MessageBus.Notify(new GameStartedEvent());
        }

        /// <summary>
        /// Only flips IsSubscribedToEvents. A repeated call first runs UnSubscribeToEvents, so the
        /// pair stays balanced.
        /// </summary>
        public void SubscribeToEvents()
        {
            if (IsSubscribedToEvents) UnSubscribeToEvents();
            IsSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (!IsSubscribedToEvents) return;

            IsSubscribedToEvents = false;
        }

        /// <summary>
        /// Returns the live value collection of the people dictionary, so it reflects later adds
        /// and removes and must not be enumerated while people are added or removed.
        /// </summary>
        public Dictionary<int, PeopleModel>.ValueCollection GetPeopleList()
        {
            return _model.people.Values;
        }


        public void EnableCarSpawn()
        {
            IsCarSpawnEnabled = true;
        }

        public void DisableCarSpawn()
        {
            IsCarSpawnEnabled = false;
        }

        public double GetMoney()
        {
            return _model.money;
        }

        /// <summary>
        /// Returns the built-shop count, which LevelUpGenerator raises when a shop reaches level 1.
        /// </summary>
        public int GetAvaiableZones()
        {
            return _model.shopsBuilded;
        }

        /// <summary>
        /// Highest reachable evolution index; with 5 configured evolutions it is 4.
        /// </summary>
        public int MaxEvolutionLevel => _marketStaticModel.EvolutionCounts - 1;

        /// <summary>
        /// Checks the next level against the maximum and its price against current money. For
        /// example, at evolution 3 with a maximum of 4 the level-4 price decides; at evolution 4
        /// the result is false.
        /// </summary>
        public bool CanEvolveMarket
        {
            get
            {
                int level = GetModel().evolution + 1;
                if (level > MaxEvolutionLevel) return false;
                if (level >= _marketStaticModel.EvolutionCounts) return false;
                double cost = _marketStaticModel.GetMarketEvolutionFor(level).price;
                if (GetModel().money < cost) return false;
                return true;
            }
        }

        /// <summary>
        /// Levels are clamped before the lookup, so -1 reads level 0 and anything above
        /// MaxEvolutionLevel reads the last level. GetEvolutionCost applies the same clamp.
        /// </summary>
        public double GetEvolutionMultiplier(int evolutionLevel)
        {
            int clampedLevel = Mathf.Clamp(evolutionLevel, 0, MaxEvolutionLevel);
            return _marketStaticModel.GetMarketEvolutionFor(clampedLevel).multiplier;
        }

        public double GetEvolutionCost(int evolutionLevel)
        {
            int clampedLevel = Mathf.Clamp(evolutionLevel, 0, MaxEvolutionLevel);
            return _marketStaticModel.GetMarketEvolutionFor(clampedLevel).price;
        }

        public MarketModel GetModel()
        {
            return _model;
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing; FindModel does the same lookup.
        /// </summary>
        public GeneratorModel GetGeneratorModel(string zone)
        {
            GeneratorModel generatorModel = null;
            _model.zones.TryGetValue(zone, out generatorModel);
            return generatorModel;
        }

        public GeneratorModel FindModel(string id)
        {
            _model.zones.TryGetValue(id, out var zone);
            return zone;
        }

        /// <summary>
        /// Returns null when no controller was created for the id, and FindView passes that null
        /// through.
        /// </summary>
        public GeneratorControllerBase FindController(string id)
        {
            _model.generatorControllers.TryGetValue(id, out var controller);
            return controller;
        }

        public GeneratorViewBase FindView(string id)
        {
            var controller = FindController(id);
            if (controller == null) return null;
            return controller.View;
        }

        /// <summary>
        /// Unknown ids count as not built.
        /// </summary>
        public bool IsShopBuilt(string shopId)
        {
            GeneratorModel model = GetGeneratorModel(shopId);
            if (model == null)
                return false;
            return model.IsBuilt;
        }

        /// <summary>
        /// A shop counts as unlocked when the model finds no preceding selling point for it, or
        /// when the one it finds is built. CanBuildNewShop depends on this check.
        /// </summary>
        public bool IsShopUnlocked(string shopId)
        {
            GeneratorModel shopModel = GetGeneratorModel(shopId);
            GeneratorModel previousShopModel = _model.FindPreviousBuiltSellingPoint(shopModel);
            if (previousShopModel == null)
                return true;

            return previousShopModel.IsBuilt;
        }

        public GeneratorModel GetParkingModel()
        {
            return _model.parkingModel;
        }

        /// <summary>
        /// Buys one level for a zone using the price for its current level. Returns false with no
        /// changes when money is short. The zone must exist in both the zones and controllers
        /// dictionaries, or the indexers throw.
        /// </summary>
        public bool LevelUpGenerator(string zone, bool updateVisuals = true)
        {
            var model = _model.zones[zone];
            var controller = _model.generatorControllers[zone];
            int currentLevel = model.level;
            double cost = model.GetLevelUpPriceForLevel(currentLevel);
            if (this._model.money < cost) return false;
            _model.money -= cost;
            model.level = currentLevel + 1;
            // Going from level 0 to 1 counts as building the shop. The built count rises, a build
            // event and build statistic go out, and the game is saved immediately.
            if (_model.zones[zone].isShop &&  model.level == 1)
            {
                _model.shopsBuilded++;
                MessageBus.Notify(new ShopBuildEvent(controller as GeneratorController));
                AddToStatistic(QuestConstants.GetBuildStatistic(zone), 1);
                _saveSystem.Save(false);
            }
            else if (_model.zones[zone].isShop)
            {
                SetStatistic(QuestConstants.GetReachLevelStatistic(zone), model.level);
            }

            // The zone id itself is used as the achievement id.
            SendAchievementIfNotUnlocked(zone);
        
            // The controller always builds or levels up. Only the market-wide refresh and the
            // pathfinding update depend on updateVisuals.
            bool visualChange = controller.BuildOrLevelUp(updateVisuals);
            if (updateVisuals)
            {
                bool visualsWereChanged = RefreshMarketVisuals();
                // Pathfinding is rebuilt if either the controller or the market view reports a
                // visual change.
                if (visualChange || visualsWereChanged)
                {
                    OnAnyMarketVisualChanged();
                }
            }

            // Exactly one event follows, chosen by zone: parking marketing for PARKING, employee
            // hire for checkouts, and product upgrade for everything else.
            if (zone == "PARKING")
                MessageBus.Notify(new ParkingMarketingUpgradedEvent(currentLevel + 1));
            else if (model.isCheckout)
                MessageBus.Notify(new HireEmployeeEvent(controller as GeneratorController));
            else
            {
                
                MessageBus.Notify(new ProductUpgradedEvent(controller, currentLevel + 1));
            }

            {
                // The product index is derived from the level. For example, if levels 0–9 map to
                // index 0 and 10–19 to index 1, going from 9 to 10 sends ShopProductChangedEvent
                // with index 1, while 8 to 9 sends nothing.
                int newLevel = currentLevel + 1;
                int previousLevel = currentLevel;
                if (previousLevel >= 0)
                {
                    int newIndex = model.FindIndexForLevel(newLevel);
                    int previousIndex = model.FindIndexForLevel(previousLevel);

                    if (previousIndex != newIndex)
                    {
                        MessageBus.Notify(new ShopProductChangedEvent(model, newIndex));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Money must strictly exceed the cost, so equal money buys nothing. After the employee
        /// count rises, the controller refreshes its visuals and is re-initialised with the model.
        /// </summary>
        public void BuyEmployeeToGenerator(string zone)
        {
            GeneratorModel model = _model.zones[zone];
            double cost = model.GetCostNextEmployee();
            if (_model.money > cost)
            {
                _model.money -= cost;
                model.employeesBought++;
                _model.generatorControllers[zone].RefreshVisuals(true);
                _model.generatorControllers[zone].Init(model);
            }

            // These notifications, and the parking statistic set to the zone's total employees,
            // run whether or not the purchase above went through.
            if (zone == "PARKING")
            {
                MessageBus.Notify(new ParkingUpgradedEvent());
                SetStatistic("REACHPARKING_LEVEL", model.TotalEmployees);
            }
            else
            {
                var controller = FindController(zone);
                MessageBus.Notify(new HireEmployeeEvent(controller as GeneratorController));
            }
        }

        /// <summary>
        /// Money is checked before the level cap. In either failing case nothing changes and false
        /// is returned.
        /// </summary>
        public bool LevelUpResearch(string zone)
        {
            GeneratorModel model = _model.zones[zone];
            double cost = model.NextLevelResearchCost;
            if (_model.money < cost) return false;
            if (model.researchLevel >= model.MaxResearchLevel) return false;
            model.researchLevel++;
            _model.money -= cost;
            return true;
        }

        /// <summary>
        /// Peeks at the front of the checkout queue; -1 stands for an empty queue.
        /// </summary>
        public int GetNextCheckoutInQueue()
        {
            if (_model.queueCheckout.Count == 0) return -1;
            return _model.queueCheckout[0];
        }

        /// <summary>
        /// Call only when GetNextCheckoutInQueue is not -1, because RemoveAt(0) throws on an empty
        /// list.
        /// </summary>
        public void RemoveFirstCheckoutQueue()
        {
            _model.queueCheckout.RemoveAt(0);
        }

        // Recorremos los clientes en espera y nos quedamos con el primero que no haya ido a visitar la shopid
        public PeopleController GetCustomer(int zoneId)
        {
            // Ids with no controller are skipped and stay queued. The match is removed and
            // returned at once, so the removal never shifts an index the loop still has to read.
            // Null means no waiting client qualifies.
            for (int i = 0; i < _model.queueNextZone.Count; i++)
            {
                var controller = PeopleSystem.GetControllerFor(_model.queueNextZone[i]);
                if (controller == null) continue;
                if (controller.HasVisited(zoneId)) continue;
                _model.queueNextZone.RemoveAt(i);
                return controller;
                
            }

            return null;
        }

        /// <summary>
        /// Makes the controller dictionary match the zones. Each model's id is overwritten with its
        /// dictionary key, missing controllers are taken from the gameplay pool, and existing ones
        /// are re-initialised with their model.
        /// </summary>
        public void RefreshGeneratorControllers()
        {
            foreach (var gen in _model.zones)
            {
                gen.Value.id = gen.Key;
                if (!_model.generatorControllers.ContainsKey(gen.Key))
                {
                    var newGenerator = _gameplayPool.getObject(gen.Value.controller).GetComponent<GeneratorControllerBase>();
                    newGenerator.Init(gen.Value);
                    _model.generatorControllers.Add(gen.Key, newGenerator);
                    // Only newly created checkouts are registered with the checkout system, so
                    // repeated calls do not register them twice.
                    if (gen.Value.isCheckout)
                    {
                        _checkoutSystem.AddCheckout(newGenerator);
                    }
                }
                else
                {
                    _model.generatorControllers[gen.Key].Init(gen.Value);
                }
            }
        }

        /// <summary>
        /// Advances every generator controller by deltaTime, adds the same amount to the model's
        /// elapsed time, and shows the manager notification only while a new shop can be built.
        /// </summary>
        public void Tick(float deltaTime)
        {
            foreach (var generatorController in _model.generatorControllers.Values)
            {
                generatorController.Tick(deltaTime);
            }
            _model.elapsedTime += deltaTime;
            if (CanBuildNewShop)
            {
                ShowManagerNotification();
            }
            else
            {
                HideManagerNotification();
            }
        }

        public void RemoveFromWaitingZone(int peopleId)
        {
            _model.queueNextZone.Remove(peopleId);
        }

        /// <summary>
        /// Pays the value the person carries into the market money, then shows that amount as
        /// feedback at the person's world position.
        /// </summary>
        public void AddMoney(int peopleId)
        {
            double money = PeopleSystem.GetValueFor(peopleId);
            AddMoneyAmount(money);

            Vector3 peoplePosition = PeopleSystem.GetWorldPosition(peopleId);
            VisualFeedback.ShowMoneyFeedback(money, peoplePosition);
        }


        /// <summary>
        /// REACH_MONEY accumulates all money ever added, not the balance, so spending never lowers
        /// it. The event carries both the amount and the new balance.
        /// </summary>
        public void AddMoneyAmount(double money) {
            _model.money += money;
            AddToStatistic("REACH_MONEY", money);
            MessageBus.Notify(new MoneyAddedEvent(money, _model.money));
        }

        /// <summary>
        /// Writes straight to the player's gems resource; SpendGems likewise subtracts without
        /// checking the balance.
        /// </summary>
        public void AddGems(int amount) {
            UserModel.resources["gems"].Value += amount;
        }

        public void SpendGems(int amount) {
            UserModel.resources["gems"].Value -= amount;
        }

        public void RemovePeople(int peopleId)
        {
            _model.people.Remove(peopleId);
        }

        public void AddToWaitingZoneQueue(int id)
        {
            _model.queueNextZone.Add(id);
        }

        public void AddToCheckoutQueue(int id)
        {
            _model.queueCheckout.Add(id);
        }

        /// <summary>
        /// A client leaving parking lowers InParkingCounter by one, then moves to the waiting zone.
        /// EnterToMarket makes the same call.
        /// </summary>
        public void EnterMarket(int id)
        {
            _model.InParkingCounter--;
            EnterWaitZone(id);
        }

        public void EnterWaitZone(int id)
        {
            PeopleSystem.SetInWaitingZone(id);
        }

        /// <summary>
        /// Dictionary.Add throws if the id is already present, so each id must be new.
        /// </summary>
        public void EnterToParking(int newId, PeopleController peopleController, PeopleModel peopleModel)
        {
            _model.people.Add(newId, peopleModel);
            peopleController.EnterParking();
        }

        /// <summary>
        /// VIP clients are registered under their model's id and then start parking like normal
        /// clients.
        /// </summary>
        public void EnterVIPZone(PeopleVIPController controller)
        {
            _model.people.Add(controller.GetModel().id, controller.GetModel());
            controller.EnterParking();
        }

        /// <summary>
        /// Runs the view's decoration refresh as a coroutine on this MonoBehaviour and passes
        /// onCompleted to it.
        /// </summary>
        public void RefreshDecorations(Action onCompleted)
        {
            StartCoroutine(_view.RefreshDecorations(onCompleted));
        }

        /// <summary>
        /// Reruns pathfinding only when the controller reports that its visuals changed.
        /// </summary>
        public void RefresGeneratorVisual(string zone)
        {
            var model = _model.zones[zone];
            if (_model.generatorControllers[zone].RefreshVisuals(true))
            {
                OnAnyMarketVisualChanged();
            }
        }

        /// <summary>
        /// Returns only the view's own change flag; repositioning the zones does not affect the
        /// result. Checkouts are made movable before the zones are repositioned, and the manager
        /// figure follows HasGeneralManager.
        /// </summary>
        public bool RefreshMarketVisuals()
        {
            Debug.Log($"#Market# Refreshing visuals.");
            bool visualsWereChanged = _view.RefreshVisuals();
            MakeCheckoutsMovables();
            foreach (var zone in _model.zones)
            {
                RefreshZoneVisuals(zone.Key);
            }

            if (HasGeneralManager)
            {
                _view.ShowManagerInOffice();
            }
            else
            {
                _view.HideManagerInOffice();
            }

            return visualsWereChanged;
        }

        /// <summary>
        /// Parents every checkout zone's existing view under the checkouts container, then marks
        /// the container static. MakeCheckoutsMovables undoes the static mark.
        /// </summary>
        private void MakeCheckoutsStatic()
        {
            foreach (var model in _model.zones.Values)
            {
                if (model == null || model.isCheckout == false) continue;
                GeneratorViewBase checkoutView = FindView(model.id);
                if (checkoutView == null) continue;
                checkoutView.transform.SetParent(_view.CheckoutsContainer.transform);
            }
            _view.CheckoutsContainer.MakeStatic();
        }

        private void MakeCheckoutsMovables()
        {
            _view.CheckoutsContainer.MakeMovable();
        }

        /// <summary>
        /// Only zones above level 0 are placed. A missing anchor transform is logged and the
        /// controller keeps its current position.
        /// </summary>
        public void RefreshZoneVisuals(string zoneId)
        {
            GeneratorModel model = _model.zones[zoneId];
            if (model.level > 0)
            {
                Transform toSet = _view.GetTransformFor(model.id);
                if (toSet != null)
                {
                    _model.generatorControllers[model.id].SetPosition(toSet);
                }
                else
                {
                    Debug.LogError("No pos for " + model.id);
                }
            }
        }

        /// <summary>
        /// Every reported visual change of a generator or of the market reruns pathfinding.
        /// </summary>
        private void OnAnyMarketVisualChanged()
        {
            Debug.Log($"Some visual of the market has changed. Updating pathfinding.");
            _pathFindingSystem.Manage();
        }


        public bool RefreshGeneratorVisuals(GeneratorController generator)
        {
            return generator.RefreshVisuals(true);
        }

        public Transform GetExitTransform()
        {
            return _view.GetExitTransform();
        }

        /// <summary>
        /// Positions and path points come straight from the market view.
        /// </summary>
        public Vector3 GetRandomWaitingPosition()
        {
            return _view.GetRandomWaitingPosition();
        }

        public Vector3 GetRandomCheckoutWaitingPosition()
        {
            return _view.GetRandomCheckoutWaitingPosition();
        }

        public Transform[] GetVIPGemsPathPoints()
        {
            return _view.GetVIPGemsPathPoints();
        }

        public Transform[] GetVIPMoneyPathPoints()
        {
            return _view.GetVIPMoneyPathPoints();
        }

        /// <summary>
        /// Linear estimate: for example, 5 per second over 7200 seconds gives 36000.
        /// </summary>
        public double CalculateEarnedMoneyByDuration(int seconds)
        {
            return _model.TotalProductionPerSecond * seconds;
        }

        /// <summary>
        /// Estimates money earned between two timestamps in seconds and returns 0 if the range is
        /// empty or reversed. The total starts from moneyPending, adds production for each span,
        /// and then fills the market with clients.
        /// </summary>
        public double SimulateMarketProduction(int startTimestamp, int endTimestamp)
        {
            if (startTimestamp >= endTimestamp) return 0d;
            int generalManagerTime = GeneralManagerTime;
            int totalTimePassed = endTimestamp - startTimestamp;
            // Seconds of video power-up left, measured from the start and 0 if the power-up
            // already ended. The elapsed time splits into a managed part up to GeneralManagerTime
            // and the rest; for example, 10000 seconds with 7200 managed leaves 2800 unmanaged.
            int videoFinishTime = Mathf.Max(0, _model.finishVideoPowerUpTimestamp - startTimestamp);
            bool videoActiveAfterManagerSimulation = totalTimePassed > generalManagerTime;
            int managerTime = Mathf.Min(totalTimePassed, generalManagerTime);
            int nonManagerTime = totalTimePassed - managerTime;

            int videoTimeFirstPart = 0;
            int videoTimeSecondPart = 0;
            double moneyEarned = _model.moneyPending;
            double currentCheckoutCapacity = _checkoutSystem.GetCheckoutsClientPerMin();
            double currentSpaceProduction = parkingController.GetProduction();

            // Share of checkout capacity that parking can feed, capped at 1. For example, parking
            // 15 and checkouts 30 per minute gives 0.5, and with 12 slots 6 people are required.
            double parkingProductionRatio = Math.Min(currentSpaceProduction / currentCheckoutCapacity, 1);
            float totalParkingSpots = parkingController.TotalSlotsCount;
            int totalPeopleRequired = (int)Math.Floor(parkingProductionRatio * totalParkingSpots);

            // A per-minute rate applied over the managed seconds, bounded by the slower of
            // checkouts and parking; for example, min(30, 15) / 60 × 7200 = 1800 clients. It is
            // taken before video time is removed from managerTime, so it caps the whole managed
            // window, and it is also added to customersServed.
            int clientsServedInManagerTime =
                (int)Math.Floor((Math.Min(currentCheckoutCapacity, currentSpaceProduction) / 60) * managerTime);
            _model.customersServed += clientsServedInManagerTime;
            // Per-zone client caps: during the managed window each zone may sell up to the managed
            // client count; afterwards only one client per zone.
            Dictionary<string, int> zoneEffectiveCapacity = new Dictionary<string, int>();
            Dictionary<string, int> zoneEffectiveCapacityNoJingle = new Dictionary<string, int>();
            foreach (var zone in _model.zones)
            {
                zoneEffectiveCapacity[zone.Key] = clientsServedInManagerTime;
                zoneEffectiveCapacityNoJingle[zone.Key] = 1;
            }

            // Splits the managed window into video-boosted and plain seconds. For example, video
            // ending 3000 seconds in with 7200 managed gives 3000 video and 4200 plain, while
            // video lasting past 7200 makes the whole window video time.
            if (videoFinishTime >= managerTime)
            {
                videoTimeFirstPart = managerTime;
                managerTime = 0;
            }
            else
            {
                videoTimeFirstPart = videoFinishTime;
                managerTime -= videoTimeFirstPart;
            }

            // Video time beyond the managed window comes out of the unmanaged span. For example,
            // video ending at 8000 of 10000 with 7200 managed gives 800 video seconds and 2000
            // plain ones. Video ending inside the managed window leaves this part at 0.
            if (videoFinishTime >= totalTimePassed)
            {
                videoTimeSecondPart = totalTimePassed - videoTimeFirstPart;
                nonManagerTime = 0;
            }
            else if (videoFinishTime > generalManagerTime)
            {
                videoTimeSecondPart = videoFinishTime - videoTimeFirstPart;
                nonManagerTime -= videoTimeSecondPart;
            }

            // Spans run video first, because CalculateProduction carries employee timers and zone
            // caps from one call to the next. The unmanaged spans share the one-client caps, so
            // together they add at most one client per zone.
            if (videoActiveAfterManagerSimulation)
            {
                if (managerTime == 0)
                {
                    moneyEarned += CalculateProduction(videoTimeFirstPart, zoneEffectiveCapacity, true);
                }
                else if (videoTimeFirstPart == 0)
                {
                    moneyEarned += CalculateProduction(managerTime, zoneEffectiveCapacity, false);
                }
                else
                {
                    moneyEarned += CalculateProduction(videoTimeFirstPart, zoneEffectiveCapacity, true);
                    moneyEarned += CalculateProduction(managerTime, zoneEffectiveCapacity, false);
                }

                if (nonManagerTime == 0)
                {
                    moneyEarned += CalculateProduction(videoTimeSecondPart, zoneEffectiveCapacityNoJingle, true);
                }
                else if (videoTimeSecondPart == 0)
                {
                    moneyEarned += CalculateProduction(nonManagerTime, zoneEffectiveCapacityNoJingle, false);
                }
                else
                {
                    moneyEarned += CalculateProduction(videoTimeSecondPart, zoneEffectiveCapacityNoJingle, true);
                    moneyEarned += CalculateProduction(nonManagerTime, zoneEffectiveCapacityNoJingle, false);
                }
            }
            else
            {
                // When all elapsed time fits inside the managed window, only the managed spans are
                // computed.
                if (managerTime == 0)
                {
                    moneyEarned += CalculateProduction(videoTimeFirstPart, zoneEffectiveCapacity, true);
                }
                else if (videoTimeFirstPart == 0)
                {
                    moneyEarned += CalculateProduction(managerTime, zoneEffectiveCapacity, false);
                }
                else
                {
                    moneyEarned += CalculateProduction(videoTimeFirstPart, zoneEffectiveCapacity, true);
                    moneyEarned += CalculateProduction(managerTime, zoneEffectiveCapacity, false);
                }
            }

            // Adds the rounded parking production to the required count. Clients are placed in
            // parking and checkouts only when the whole time fit in the managed window.
            totalPeopleRequired += (int)Math.Round(currentSpaceProduction);
            PopulateMarket(totalPeopleRequired, ref moneyEarned, !videoActiveAfterManagerSimulation);
            return moneyEarned;
        }

        /// <summary>
        /// Runs each built shop's employees forward by timeToProduce and prices the clients they
        /// finish, limited by the zone's remaining cap, which is decremented in place.
        /// </summary>
        private double CalculateProduction(float timeToProduce, Dictionary<string, int> effectiveClientLeft, bool videoActive)
        {
            double moneyEarned = 0;
            foreach (KeyValuePair<string, GeneratorModel> keyValuePair in _model.zones)
            {
                GeneratorModel shop = keyValuePair.Value;

                int generatedClientReddy = 0;
                if (shop.isShop && shop.IsBuilt)
                {
                    for (int i = 0; i < shop.TotalEmployees; i++)
                    {
                        EmployeeModel employee = shop.shopEmployees[i];
                        float timeEleftUntilProductionEnds = employee.timeToEndProduction;
                        float timeToProduceOneClient = (float)shop.TimeToProduce;
                        // Counts whole clients after the current one. For example, 100 seconds
                        // with 4 seconds left and 10 seconds per client gives floor(96 / 10) = 9,
                        // plus the one in progress, for 10; then 96 % 10 = 6 is stored as the new
                        // timer.
                        int clientsProducedInTimeLeft = Mathf.FloorToInt((timeToProduce - timeEleftUntilProductionEnds) /
                                                                         timeToProduceOneClient);
                        // The client in production finishes when its time left runs out.
                        if (timeEleftUntilProductionEnds > 0)
                            clientsProducedInTimeLeft++;
                        // If the span ends before the current client finishes, the timer just
                        // shrinks: for example, 3 seconds against 4 left yields 0 clients and a
                        // timer of 1.
                        if (clientsProducedInTimeLeft <= 0)
                        {
                            employee.timeToEndProduction -= timeToProduce;
                            continue;
                        }

                        employee.timeToEndProduction = (timeToProduce - timeEleftUntilProductionEnds) %
                                                       timeToProduceOneClient;
                        generatedClientReddy += clientsProducedInTimeLeft;
                    }

                    // Clients beyond the cap are dropped: for example, 10 produced with a cap of 1
                    // sells 1 and leaves the cap at 0.
                    var clientsProduced = Math.Min(generatedClientReddy, effectiveClientLeft[keyValuePair.Key]);
                    effectiveClientLeft[keyValuePair.Key] -= clientsProduced;
                    double individualClientProduction = 0;
                    // The per-client price depends on whether the span was video-boosted.
                    if (videoActive)
                    {
                        individualClientProduction = shop.GetCurrentProductionWithVideo();
                    }
                    else
                    {
                        individualClientProduction = shop.GetCurrentProductionWithNoVideo();
                    }

                    var totalClientProduction = clientsProduced * individualClientProduction;
                    moneyEarned += totalClientProduction;
                }
            }

            return moneyEarned;
        }

        /// <summary>
        /// Spawns parked clients for the estimated traffic: first onto shop employees that are
        /// mid-production, then, if allowed, into checkouts or the waiting zone, moving part of
        /// moneyEarned onto them as carried value.
        /// </summary>
        private void PopulateMarket(int clientsToPlace, ref double moneyEarned, bool populateParking = true)
        {
            // Populate Employees
            foreach (KeyValuePair<string, GeneratorModel> keyValuePair in _model.zones)
            {
                GeneratorModel shop = keyValuePair.Value;
                if (shop.isShop && shop.IsBuilt)
                {
                    for (int i = 0; i < shop.TotalEmployees; i++)
                    {
                        EmployeeModel employee = shop.shopEmployees[i];
                        // Each busy employee takes one freshly parked client while clients, free
                        // parking slots and car spawning all remain.
                        if (employee.timeToEndProduction > 0 && clientsToPlace > 0 &&
                            parkingController.HasAvailableSlot && IsCarSpawnEnabled)
                        {
                            var people = CreateNewCarWithPeopleParked(1);
                            (_model.generatorControllers[keyValuePair.Key] as GeneratorController)
                                .SetPeopleOnEmployee(employee, people[0]);
                            clientsToPlace--;
                        }
                    }
                }
            }

            // Populate Checkouts
            List<CheckoutController> checkouts = new List<CheckoutController>();
            List<GeneratorModel> shops = new List<GeneratorModel>();
            foreach (KeyValuePair<string, GeneratorModel> keyValuePair in _model.zones)
            {
                GeneratorModel shop = keyValuePair.Value;
                // Built checkouts and built shops are gathered separately: checkouts receive
                // queued clients, and shops price the visits.
                if (shop.isCheckout && shop.IsBuilt)
                {
                    CheckoutController checkoutController = _model.generatorControllers[keyValuePair.Key] as CheckoutController;
                    checkouts.Add(checkoutController);
                }else if (shop.isShop && shop.IsBuilt) {
                    shops.Add(shop);
                }
            }

            // Populate waiting zone
            if (populateParking && IsCarSpawnEnabled)
            {
                // Stops early once parking has no free slot.
                for (int i = 0; i < clientsToPlace; i++)
                {
                    if (!parkingController.HasAvailableSlot)
                    {
                        break;
                    }
                    List<PeopleController> people = CreateNewCarWithPeopleParked();
                    foreach (var person in people)
                    {
                        foreach (var shop in shops)
                        {
                            // Shop visits are random: a shop is skipped when a roll from 0 to 99
                            // is at most its bitId, so bitId 20 skips 21 of 100 rolls. A bitId
                            // above 100 ends the loop for this person.
                            int maxChance = 100;
                            if (shop.bitId > maxChance) {
                                break;
                            }
                            if (Random.Range(0, maxChance) <= shop.bitId) continue;

                            double production = shop.GetCurrentProduction();
                            // Visits stop once the remaining earnings no longer exceed the shop's
                            // price, so moneyEarned stays positive. Each visit marks the shop as
                            // visited and moves its price from the earnings onto the person.
                            if (moneyEarned <= production) break;

                            person.MarkHasVisited(shop.bitId);
                            person.AddValue(production);
                            moneyEarned -= production;
                        }

                        // Roughly 40 in 100 clients try a checkout chosen by loop index; for
                        // example, with 3 checkouts client 4 goes to index 1. A full checkout, or
                        // the other rolls, sends the client into the waiting zone through
                        // EnterToMarket, which also lowers InParkingCounter.
                        if (Random.Range(0, 100) < 40)
                        {
                            int actualBoxIndex = i % checkouts.Count;
                            if (checkouts[actualBoxIndex].CanPlaceNew())
                            {
                                checkouts[actualBoxIndex].SetPeopleOnQueue(person);
                            }
                            else
                            {
                                EnterToMarket(person.GetId());
                                person.TeleportToWaitZone();
                            }
                        }
                        else
                        {
                            EnterToMarket(person.GetId());
                            person.TeleportToWaitZone();
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// Counts the served customer and pays in the value the person carries, then sends them to
        /// pay and on to the exit, in that order.
        /// </summary>
        public void Checkout(int peopleId)
        {
            _model.customersServed++;
            AddMoney(peopleId);

            PeopleSystem.PayInCheckout(peopleId);
        
            PeopleSystem.GoToExit(peopleId);
        }

        public void ExitMarket(int peopleId)
        {
            PeopleSystem.ExitMarket(peopleId);
        }

        public void EnterToMarket(int id)
        {
            EnterMarket(id);
        }

        /// <summary>
        /// Creates a car, fills it with new normal clients and starts its parking.
        /// CreateVIPCarWithPeople does the same with VIP cars and clients.
        /// </summary>
        public CarController CreateNormalCarWithPeople(int peopleAmount = 1)
        {
            List<PeopleController> peopleControllers = new List<PeopleController>();
            CarController car = _carSystem.CreateNormalCar();
            for (int i = 0; i < peopleAmount; i++)
            {
                PeopleController newPeople = PeopleSystem.CreateNormalClient();
                car.AddPeople(newPeople);
                peopleControllers.Add(newPeople);
            }
            car.StartParking();
            return car;
        }

        public CarVIPController CreateVIPCarWithPeople(int peopleAmount = 1)
        {
            List<PeopleController> peopleControllers = new List<PeopleController>();
            CarVIPController car = _carSystem.CreateVipCar();
            for (int i = 0; i < peopleAmount; i++)
            {
                PeopleController newPeople = PeopleSystem.CreateVIPClient();
                car.AddPeople(newPeople);
                peopleControllers.Add(newPeople);
            }
            car.StartParking();
            return car;
        }

        /// <summary>
        /// Skips the drive by forcing the car parked, and returns the car model's list of people
        /// inside.
        /// </summary>
        public List<PeopleController> CreateNewCarWithPeopleParked(int peopleAmount = 1)
        {
            CarController car = CreateNormalCarWithPeople(peopleAmount);
            car.ForceParked();
            return car.Model.peopleInside;
        }

        /// <summary>
        /// Adds the given value to the person and sends them back to the waiting zone.
        /// </summary>
        public void PeopleDispatched(int id, double v)
        {
            PeopleSystem.AddValueTo(id, v);
            EnterWaitZone(id);
        }

        public void ForceExitWaitingZone(int id)
        {
            PeopleSystem.ForceExitWaiting(id);
        }

        /// <summary>
        /// Advances evolution once per readiness cycle: while readyToEvolve is set, further calls
        /// do nothing. No money is deducted here. Achievements EVOLUTION_1 through the new level
        /// are each unlocked if still locked, so any skipped earlier ones are caught up.
        /// </summary>
        public void BuyEvolution()
        {
            if (_model.readyToEvolve)
                return;
            _model.evolution++;
            _model.readyToEvolve = true;
            for (int i = 1; i <= _model.evolution; i++)
            {
                SendAchievementIfNotUnlocked("EVOLUTION_" + i);
            }
            MessageBus.Notify(new MarketEvolvedEvent(_model.evolution));
        }

        /// <summary>
        /// Resets each controller and returns it to the pool, then replaces the dictionary after
        /// the loop so it is not modified while being enumerated.
        /// </summary>
        public void DeleteAllGenerators()
        {
            foreach (var generatorController in _model.generatorControllers.Values)
            {
                generatorController.Reset();
                _gameplayPool.unloadObject(generatorController.gameObject);
            }

            _model.generatorControllers = new Dictionary<string, GeneratorControllerBase>();
        }

        /// <summary>
        /// Picks happy_client_ when the roll from 0 to 99 is at most 5 (6 in 100), otherwise
        /// cash_register_, with a suffix from 1 to 4.
        /// </summary>
        private void PlayRandomCheckout()
        {
            string prefix = Random.Range(0, 100) <= 5 ? "happy_client_" : "cash_register_";
            int suffix = Random.Range(1, 5);
            _audioSystem.Play($"{prefix}{suffix}");
        }

        /// <summary>
        /// Checks first, so an already unlocked achievement is not unlocked again.
        /// </summary>
        private void SendAchievementIfNotUnlocked(string id)
        {
            if (_achievementSystem.IsUnlocked(id))
            {
                return;
            }

            _achievementSystem.Unlock(id);
        }

        /// <summary>
        /// Adds to the stored value or creates it, then refreshes quest progress; SetStatistic
        /// overwrites instead. Every statistic change in either method triggers a quest update.
        /// </summary>
        public void AddToStatistic(string statName, double newValue)
        {
            if (!_model.statistics.ContainsKey(statName))
            {
                _model.statistics.Add(statName, newValue);
            }
            else
            {
                _model.statistics[statName] += newValue;
            }
            _questController.UpdateQuestProgress();
        }
        public void SetStatistic(string statName, double absoluteValue)
        {
            if (!_model.statistics.ContainsKey(statName))
            {
                _model.statistics.Add(statName, absoluteValue);
            }
            else
            {
                _model.statistics[statName] = absoluteValue;
            }
            _questController.UpdateQuestProgress();
        }
    
        /// <summary>
        /// Returns defaultValue for an unknown name without storing it.
        /// </summary>
        public double GetStatistic(string statName, double defaultValue)
        {
            if (_model.statistics.ContainsKey(statName))
            {
                return _model.statistics[statName];
            }

            return defaultValue;
        }

        /// <summary>
        /// Does nothing when no view is assigned; HideManagerNotification has the same guard.
        /// </summary>
        public void ShowManagerNotification()
        {
            if (_view == null)
            {
                return;
            }
            _view.ShowManagerNotification();
        }

        public void HideManagerNotification()
        {
            if (_view == null)
            {
                return;
            }
            _view.HideManagerNotification();
        }
    }
}
