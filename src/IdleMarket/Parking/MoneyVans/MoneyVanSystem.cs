/*
 * Spawns money vans on a timer from a fixed pool of scene views. Initialize must run first: it
 * builds the usage flags and the id-keyed lookups, hides every pooled view and rolls the first
 * tier and delay. Tick counts that delay down once the money van tutorial is complete and a view
 * is free; SpawnVan then pairs a new model with a free view and sends it to park. A click pays out
 * money scaled by production, and the van is despawned only after its leave animation ends, which
 * returns the view to the pool.
 */
using Zaltanix.Core.Analytics;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.Messaging;
using zaltanix.corebase;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Parking.MoneyVans
{
    public class MoneyVanSystem : MonoBehaviour
    {
        [SerializeField]
        private MoneyVanView[] _vansPool;
        /// <summary>
        /// Static, so every instance shares the counter and it keeps counting across Initialize
        /// calls. PrepareNextVanSpawn reads it to tell that no van has been created yet.
        /// </summary>
        private static int ID = 1;
        private float _timeRemainingForVan;
        /// <summary>
        /// Parallel to _vansPool: index i is true while _vansPool[i] is showing a van.
        /// </summary>
        private bool[] _vansUsage;
        private System.Collections.Generic.Dictionary<int, MoneyVanView> _views;
        private System.Collections.Generic.Dictionary<int, MoneyVanModel> _models;
        [Inject] private PremiumResearchRuntimeModel _premiumResearchModel;
        [Inject] protected MarketSystem MarketSystem { get; private set; }
        [Inject] protected IGameStaticModel StaticModel { get; private set; }
        [Inject] protected IMessageBus MessageBus { get; private set; }
        [Inject] protected TutorialSystem TutorialSystem { get; private set; }
        [Inject] protected IAnalyticsProvider AnalyticsProvider { get; private set; }
        protected MarketGameStaticModel MarketGameStaticModel { get; private set; }
        protected MoneyVanStaticModel MoneyVanStaticModel { get; private set; }

        /// <summary>
        /// Rolled ahead of time so the spawn delay and the next van's amount use the same tier.
        /// </summary>
        private int _nextVanTier;


        public void Initialize()
        {
            _vansUsage = new bool[_vansPool.Length];
            _views = new System.Collections.Generic.Dictionary<int, MoneyVanView>();
            _models = new System.Collections.Generic.Dictionary<int, MoneyVanModel>();
            MarketGameStaticModel = StaticModel as MarketGameStaticModel;
            MoneyVanStaticModel = MarketGameStaticModel.GetMoneyVan("VANS");

            foreach (var vanView in _vansPool)
            {
                vanView.Initialize();
                vanView.OnClicked = OnMoneyVanClicked;
                FreeView(vanView);
            }

            PrepareNextVanSpawn();
        }


        private void PrepareNextVanSpawn()
        {
            _nextVanTier = CalculateRandomTier();
            _timeRemainingForVan = CalculateRandomSpawnDelay(_nextVanTier);

            // While ID is still 1 no van has been created, so the first van also waits
            // initialSpawnDelay on top of its tier delay.
            if (ID == 1)
            {
                _timeRemainingForVan += MoneyVanStaticModel.initialSpawnDelay;
            }
        }


        public void Tick(float deltaTime)
        {
            // The countdown pauses while every view is busy or the tutorial is unfinished, so no
            // time builds up toward a spawn that could not be shown.
            if (!HasAvailableView)
            {
                return;
            }

            if (!TutorialSystem.IsCompleted(ETutorial.MoneyVans))
            {
                return;
            }

            _timeRemainingForVan -= deltaTime;

            // A failed SpawnVan returns before PrepareNextVanSpawn, so the timer stays negative
            // and the spawn is retried on the next Tick.
            if (_timeRemainingForVan < 0f)
            {
                SpawnVan();
            }
        }


        public MoneyVanView FindView(int id)
        {
            _views.TryGetValue(id, out MoneyVanView result);

            return result;
        }


        public MoneyVanModel FindModel(int id)
        {
            if (!_models.TryGetValue(id, out MoneyVanModel result))
            {
                Debug.LogWarning("No money van model with id " + id + " found");
            }

            return result;
        }


        public MoneyVanView SpawnVan()
        {
            MoneyVanView van = CreateVan(_nextVanTier);
            
            if (van == null)
            {
                Debug.LogError("Failed to create money van.");
                return null;
            }

            van.GoToParkingSlot();

            // The next tier and delay are rolled only after a successful spawn.
            PrepareNextVanSpawn();

            return van;
        }


        public void DespawnVan(int id)
        {
            DestroyVan(id);
        }


        private int GenerateNewId()
        {
            // Returns the current value and then increments it, so ids run 1, 2, 3 and none is
            // reused after a despawn.
            return ID++;
        }


        private int CalculateRandomTier()
        {
            // Walks the cumulative probabilities. With {60, 30, 10}, a roll of 75 passes 60, meets
            // 90 and gives tier 1. A roll above the whole sum falls through to the last tier.
            float random = UnityEngine.Random.Range(0f, 100f);
            float sum = 0f;

            for (int i = 0; i < MoneyVanStaticModel.probabilities.Length; i++)
            {
                sum += MoneyVanStaticModel.probabilities[i];
                if (random <= sum)
                {
                    return i;
                }
            }
            return MoneyVanStaticModel.probabilities.Length - 1;
        }


        private float CalculateRandomSpawnDelay(int tier)
        {
            // The tier indexes minSpawnDelay and maxSpawnDelay, so these arrays must be at least
            // as long as probabilities.
            return UnityEngine.Random.Range(MoneyVanStaticModel.minSpawnDelay[tier], MoneyVanStaticModel.maxSpawnDelay[tier]);
        }


        private float CalculateRanomMultiplier(int tier)
        {
            // Rolls the van's payout factor, which is multiplied by production per second when the
            // van is clicked.
            return UnityEngine.Random.Range(MoneyVanStaticModel.minAmount[tier], MoneyVanStaticModel.maxAmount[tier]);
        }


        private MoneyVanView CreateVan(int tier)
        {
            // The id is drawn before the free view check, so a failed creation still uses up an
            // id.
            int id = GenerateNewId();
            float randomMultiplier = CalculateRanomMultiplier(tier);
            MoneyVanModel model = new MoneyVanModel(id, randomMultiplier);

            var view = FindAvailableView();

            if (view == null)
            {
                AnalyticsProvider.SendEvent(new ErrorEvent("NO_FREE_MONEY_VAN_VIEW", ErrorEvent.ESeverity.Error, "Unable to find a free view for a new money van"));
                return null;
            }

            UseView(view);
            view.Show(model);

            // Both lookups share the id, so FindView and FindModel agree until DestroyVan removes
            // both entries.
            _models.Add(id, model);
            _views.Add(id, view);

            return view;
        }


        private void DestroyVan(int id)
        {
            var view = FindView(id);
            FreeView(view);
            _models.Remove(id);
            _views.Remove(id);
        }


        private void UseView(MoneyVanView view)
        {
            // Matches by reference across the whole pool and sets the flag and the active state
            // together, so usage and visibility agree.
            for (int i = 0; i < _vansPool.Length; i++)
            {
                if (_vansPool[i] == view)
                {
                    _vansUsage[i] = true;
                    _vansPool[i].gameObject.SetActive(true);
                }
            }
        }


        private void FreeView(MoneyVanView view)
        {
            for (int i = 0; i < _vansPool.Length; i++)
            {
                if (_vansPool[i] == view)
                {
                    _vansUsage[i] = false;
                    _vansPool[i].gameObject.SetActive(false);
                }
            }
        }


        private bool HasAvailableView
        {
            get { return FindAvailableView() != null; }
        }


        /// <summary>
        /// Returns the free view with the lowest index, so pool order decides which view is reused
        /// first.
        /// </summary>
        private MoneyVanView FindAvailableView()
        {
            for (int i = 0; i < _vansPool.Length; i++)
            {
                if (!_vansUsage[i])
                {
                    return _vansPool[i];
                }
            }
            return null;
        }


        private void OnMoneyVanClicked(MoneyVanView moneyVanView)
        {
            // The reward is production per second times the van's rolled factor times the premium
            // factor. At 50 per second, a factor of 30 and a premium factor of 2, the player gets
            // 3000.
            double multiplier = MarketSystem.GetModel().TotalProductionPerSecond * moneyVanView.model.Multiplier * _premiumResearchModel.moneyVanMultiplier;

            MarketSystem.AddToStatistic("TRUCKS_COLLECTED", 1d);
            MarketSystem.AddMoneyAmount(multiplier);
            MarketSystem.VisualFeedback.ShowMoneyFeedback(multiplier, moneyVanView.VisualWorldPoint + Vector3.up * 3f);

            MessageBus.Notify(new MoneyVanClaimedEvent(moneyVanView));

            // Despawn waits for the leave animation to end, so until then the view stays marked as
            // used and cannot carry a new van.
            moneyVanView.LeaveParkingSlot(() =>
            {
                DespawnVan(moneyVanView.model.Id);
            });
        }
    }
}
