/*
 * Converts between the running MarketModel and the serializable SaveModel, and moves SaveModels
 * between JSON in PlayerPrefs and the server's data calls. Every save goes through Save(SaveModel,
 * bool), which stamps the server time, resets the auto-save counter and writes locally before any
 * server call. The user model's data_save_time changes only when a server save succeeds, and Load
 * compares the local timestamp against it. A downloaded save is also written locally, which is how
 * LoadMarketModel, reading PlayerPrefs only, builds from it. gameplaySystem must be set before a
 * market is built, because the generator factory is found through its scene.
 */
using System;
using System.Collections.Generic;
using Game.Scripts.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.Messaging;
using zaltanix;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Saves
{
    /// <summary>
    /// Keeps the market between sessions: a local save in PlayerPrefs and a server save
    /// (CallSaveData / CallLoadData, data "market"). The game saves every AUTO_SAVE_INTERVAL
    /// seconds, when it goes to the background, when it quits, and when a shop is built or the
    /// market evolves. At the start the newer of the two saves is loaded (the server's when its
    /// save time is later than the local one's); the market is built from the local save, or
    /// from the static data when there is none.
    /// </summary>
    public class SaveSystem : MonoBehaviour
    {
        /// <summary>
        /// Published when a new market was created from the static data (the market evolved).
        /// </summary>
        public class SaveModelCreatedEvent : IMessageBusEvent
        {
            public readonly SaveModel model;

            public SaveModelCreatedEvent(SaveModel model)
            {
                this.model = model;
            }
        }

        /// <summary>
        /// IsLocalSaveAvailable checks only that this key exists, so a stored value that is empty
        /// or unreadable still counts as available there, while ReadLocalSave returns null for it.
        /// </summary>
        public const string LOCAL_SAVE_KEY = "MARKET_SAVE";
        public const string DATA_NAME = "market";
        /// <summary>
        /// Load passes this string to onError when the server body does not deserialize; ServerLoad
        /// reports ErrorCodes.ErrorDownloadingGameData for the same case.
        /// </summary>
        public const string JSON_ERROR = "JSON";
        /// <summary>
        /// Counted in SecondElapsedEvent ticks, and any save resets the count, so an auto save
        /// comes 30 ticks after the latest save of any kind.
        /// </summary>
        public const int AUTO_SAVE_INTERVAL = 30;

        /// <summary>
        /// Set by the owner, not injected. While it is null, Save(bool) does nothing and
        /// CreateMarketModel fails in FindGeneratorFactory.
        /// </summary>
        [HideInInspector]
        public GameplaySystem gameplaySystem;

        [Inject] private MarketGameStaticModel _staticModel;
        [Inject] private IMessageBus _messageBus;
        [Inject] private ServerTimeController _serverTimeController;
        [Inject] private CallSaveData.Factory _callSaveDataFactory;
        [Inject] private CallLoadData.Factory _callLoadDataFactory;
        /// <summary>
        /// Its data_save_time is the time of the last server save this client knows about: Load
        /// compares against it and ServerSave sets it on success.
        /// </summary>
        [Inject(Id = "localplayer")] private UserModel _userModel;

        private bool _isSubscribedToEvents;
        private int _secondsSinceLastSave;

        private MarketModel CurrentMarket => gameplaySystem == null ? null : gameplaySystem.GetMarketModel();

        public void Initialize()
        {
            _secondsSinceLastSave = 0;
        }

        public void SubscribeToEvents()
        {
            // Unsubscribing first keeps a repeated call from registering the handlers twice, which
            // would advance the auto-save counter by two per tick.
            if (_isSubscribedToEvents) UnSubscribeToEvents();

            _messageBus.Subscribe<GameGoesToBackgroundEvent>(OnGameGoesToBackground);
            _messageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
            _isSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (!_isSubscribedToEvents) return;

            _messageBus.UnSubscribe<GameGoesToBackgroundEvent>(OnGameGoesToBackground);
            _messageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
            _isSubscribedToEvents = false;
        }

        #region Load

        public bool IsLocalSaveAvailable()
        {
            return PlayerPrefs.HasKey(LOCAL_SAVE_KEY);
        }

        /// <summary>
        /// Loads the newest save: the local one unless the server saved later. A server save that
        /// cannot be read fails with JSON_ERROR, a failed call with its error code.
        /// </summary>
        public void Load(Action<SaveModel> onLoaded, Action<string> onError)
        {
            SaveModel local = ReadLocalSave();
            // Ties go to the local save. With a local timestamp of 1000, a data_save_time of 1000
            // loads locally and one of 1200 asks the server. A missing or unreadable local save
            // always asks the server. A local-only save stamps a new time without touching
            // data_save_time, so it wins here next time.
            if (local != null && local.timestamp >= _userModel.data_save_time)
            {
                onLoaded?.Invoke(local);
                return;
            }

            // Only the error string reaches the caller; the numeric code is dropped.
            RequestServerSave(onLoaded, (error, errorCode) => onError?.Invoke(error));
        }

        /// <summary>
        /// Loads the server's save and keeps it as the local one. A save that cannot be read
        /// counts as game data that could not be downloaded.
        /// </summary>
        public void ServerLoad(Action<SaveModel> onLoaded, Action<int> onError)
        {
            // No timestamp comparison here: the server is always asked, and on success its save
            // replaces the local one.
            RequestServerSave(onLoaded, (error, errorCode) => onError?.Invoke(errorCode));
        }

        /// <summary>
        /// The market of the local save, or a new one from the static data.
        /// </summary>
        public MarketModel LoadMarketModel()
        {
            // With no readable local save, the market starts from the static data with timestamp
            // NEVER_SAVED.
            SaveModel save = ReadLocalSave() ?? SaveModel.CreateInitialModel(_staticModel);
            return CreateMarketModel(save);
        }

        /// <summary>
        /// Both public loaders share this call. onError gets both the string and the code so each
        /// loader can report the one it needs.
        /// </summary>
        private void RequestServerSave(Action<SaveModel> onLoaded, Action<string, int> onError)
        {
            CallLoadData call = _callLoadDataFactory.Create();
            call.dataName = DATA_NAME;
            call.Call(
                reply =>
                {
                    // Deserialize also returns null for an empty body, so an empty server save is
                    // reported as JSON_ERROR too.
                    SaveModel save = Deserialize(((CallLoadData)reply).body);
                    if (save == null)
                    {
                        onError?.Invoke(JSON_ERROR, ErrorCodes.ErrorDownloadingGameData);
                        return;
                    }

                    // Written to PlayerPrefs before the callback, so a later LoadMarketModel
                    // builds from the downloaded save, with the server's timestamp.
                    WriteLocalSave(save);
                    onLoaded?.Invoke(save);
                },
                reply => onError?.Invoke(reply.errorCode.ToString(), reply.errorCode));
        }

        private SaveModel ReadLocalSave()
        {
            if (!IsLocalSaveAvailable()) return null;

            SaveModel save = Deserialize(PlayerPrefs.GetString(LOCAL_SAVE_KEY));
            if (save == null)
            {
                Debug.LogError("#Save# The local save can't be read. It is ignored.");
            }
            return save;
        }

        private static SaveModel Deserialize(string json)
        {
            // An empty or null string returns null without logging.
            if (string.IsNullOrEmpty(json)) return null;

            // Only JsonException is caught here; any other exception from deserializing reaches
            // the caller.
            try
            {
                return JsonConvert.DeserializeObject<SaveModel>(json);
            }
            catch (JsonException exception)
            {
                Debug.LogError("#Save# Invalid save: " + exception.Message);
                return null;
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves the current market locally and, unless localOnly, on the server.
        /// </summary>
        public void Save(bool localOnly)
        {
            MarketModel market = CurrentMarket;
            if (market == null) return;

            SaveModel model = CreateSaveModel(market);
            Save(model, localOnly);
            // CreateSaveModel copied the market's old timestamp, and Save overwrote it on the save
            // model; copying it back keeps the market's timestamp equal to that of its latest
            // save.
            market.timestamp = model.timestamp;
        }

        public void Save(SaveModel model, bool localOnly)
        {
            // The time is stamped even for local-only saves, which is what lets such a save win
            // over an older server save in Load.
            model.timestamp = _serverTimeController.GetServerTimestamp();
            // Resetting here covers background, quit and explicit saves as well as the auto save.
            _secondsSinceLastSave = 0;

            // The local write happens before the server call. A server failure is only logged, and
            // data_save_time then keeps its older value.
            WriteLocalSave(model);
            if (!localOnly)
            {
                ServerSave(model);
            }
        }

        public void LocalSave()
        {
            Save(true);
        }

        private void WriteLocalSave(SaveModel model)
        {
            PlayerPrefs.SetString(LOCAL_SAVE_KEY, JsonConvert.SerializeObject(model));
            PlayerPrefs.Save();
        }

        private void ServerSave(SaveModel model)
        {
            // Kept in a local so the success callback records the time of this save, whatever the
            // model holds when the reply arrives.
            int saveTime = model.timestamp;
            CallSaveData call = _callSaveDataFactory.Create();
            call.dataName = DATA_NAME;
            call.dataTime = saveTime;
            call.body = JsonConvert.SerializeObject(model);
            call.Call(
                reply => { _userModel.data_save_time = saveTime; },
                reply => { Debug.LogWarning("#Save# The server save failed with error " + reply.errorCode); });
        }

        private void OnGameGoesToBackground(IMessageBusEvent eventData)
        {
            Save(false);
        }

        private void OnSecondElapsed(IMessageBusEvent eventData)
        {
            _secondsSinceLastSave++;
            if (_secondsSinceLastSave >= AUTO_SAVE_INTERVAL)
            {
                Save(false);
            }
        }

        /// <summary>
        /// Quitting saves locally only, with no server call.
        /// </summary>
        private void OnApplicationQuit()
        {
            Save(true);
        }

        #endregion

        #region MarketModel <-> SaveModel

        public SaveModel CreateSaveModel(MarketModel market)
        {
            var save = new SaveModel
            {
                marketType = market.marketType,
                evolution = market.evolution,
                timestamp = market.timestamp,
                money = market.money,
                moneyPending = market.moneyPending,
                statistics = new Dictionary<string, double>(market.statistics),
                finishVideoPowerUpTimestamp = market.finishVideoPowerUpTimestamp,
                currentQuest = market.currentQuest,
                videoPrizeToCollect = market.videoPrizeToCollect,
                videosWatchedForAdCampaign = market.videosWatchedForAdCampaign,
                customersServed = market.customersServed,
                elapsedTime = market.elapsedTime,
                shopsBuilded = market.shopsBuilded,
            };

            foreach (KeyValuePair<string, GeneratorModel> zone in market.zones)
            {
                GeneratorModel generator = zone.Value;
                // One entry per employee, in list order, holding that employee's remaining
                // production time; CreateMarketModel restores them by the same positions.
                var employeesTimeLeft = new float[generator.shopEmployees.Count];
                for (int i = 0; i < employeesTimeLeft.Length; i++)
                {
                    employeesTimeLeft[i] = generator.shopEmployees[i].timeToEndProduction;
                }

                save.zones[zone.Key] = new GeneratorSaveModel
                {
                    id = zone.Key,
                    templateId = generator.templateId,
                    level = generator.level,
                    productIndex = generator.ProductIndex,
                    employeesBought = generator.employeesBought,
                    employeesGifted = generator.employeesGifted,
                    researchLevel = generator.researchLevel,
                    employeesTimeLeft = employeesTimeLeft,
                    maxPeopleInQueue = generator.maxPeopleInQueue,
                    speedMultiplier = generator.speedMultiplier,
                    costMultiplier = generator.costMultiplier,
                    productionMultiplier = generator.productionMultiplier,
                };
            }

            return save;
        }

        /// <summary>
        /// A market with every zone of the static data, in its order, at the state of the save.
        /// </summary>
        public MarketModel CreateMarketModel(SaveModel save)
        {
            var market = new MarketModel
            {
                marketType = save.marketType,
                evolution = save.evolution,
                timestamp = save.timestamp,
                money = save.money,
                moneyPending = save.moneyPending,
                statistics = save.statistics ?? new Dictionary<string, double>(),
                finishVideoPowerUpTimestamp = save.finishVideoPowerUpTimestamp,
                videoPrizeToCollect = save.videoPrizeToCollect,
                videosWatchedForAdCampaign = save.videosWatchedForAdCampaign,
                customersServed = save.customersServed,
                elapsedTime = save.elapsedTime,
                shopsBuilded = save.shopsBuilded,
            };
            // Without a saved quest, the market keeps the quest it was created with.
            if (save.currentQuest != null)
            {
                market.currentQuest = save.currentQuest;
            }

            GeneratorModel.Factory factory = FindGeneratorFactory();
            // The zones come from the static data, not from the save: a saved zone whose id the
            // static data no longer has is dropped, and a zone that the save lacks keeps the
            // values the factory gave it.
            foreach (KeyValuePair<string, GeneratorStaticModel> template in _staticModel.GetCenerators())
            {
                GeneratorModel generator = factory.Create(template.Value, market);
                generator.id = template.Key;

                if (save.zones.TryGetValue(template.Key, out GeneratorSaveModel zone))
                {
                    generator.level = zone.level;
                    generator.employeesBought = zone.employeesBought;
                    generator.employeesGifted = zone.employeesGifted;
                    generator.researchLevel = zone.researchLevel;
                    generator.maxPeopleInQueue = zone.maxPeopleInQueue;
                    generator.speedMultiplier = zone.speedMultiplier;
                    generator.costMultiplier = zone.costMultiplier;
                    generator.productionMultiplier = zone.productionMultiplier;
                    generator.SyncEmployees();

                    if (zone.employeesTimeLeft != null)
                    {
                        // Times are matched to employees by position, up to the shorter of the two
                        // lists. With 3 saved times and 2 employees the third time is dropped;
                        // with 2 times and 3 employees the third employee keeps its value.
                        for (int i = 0; i < zone.employeesTimeLeft.Length && i < generator.shopEmployees.Count; i++)
                        {
                            generator.shopEmployees[i].timeToEndProduction = zone.employeesTimeLeft[i];
                        }
                    }
                }

                market.zones[template.Key] = generator;
            }

            return market;
        }

        /// <summary>
        /// GeneratorModels come from the game scene's container: they read the premium research
        /// of the running game. This system lives outside that scene, next to the game data.
        /// </summary>
        private GeneratorModel.Factory FindGeneratorFactory()
        {
            UnityEngine.SceneManagement.Scene gameScene = gameplaySystem.gameObject.scene;
            // FindObjectsOfType returns active objects only, so a SceneContext on an inactive
            // object is not found here. The first one in gameplaySystem's scene is used.
            foreach (SceneContext context in FindObjectsOfType<SceneContext>())
            {
                if (context.gameObject.scene == gameScene)
                {
                    // Resolved again on every CreateMarketModel call, not cached.
                    return context.Container.Resolve<GeneratorModel.Factory>();
                }
            }

            throw new InvalidOperationException("No SceneContext in the scene of " + gameplaySystem.name);
        }

        #endregion
    }
}
