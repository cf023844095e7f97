/*
 * Turns message-bus events for game start, new save model, shop build, product change, market
 * evolution and video playback into progress and milestone events for the analytics provider.
 * Progress events go through SendNonRepeatableProgressEvent. It stores a PlayerPrefs flag keyed by
 * world, level, phase and status, drops any event whose flag is already set, and also sends a
 * matching design event. PlayerPrefs also holds per-shop built flags and times and the last
 * evolution time. These, with the account creation time, are the starting points for hour counts
 * taken from the server time controller. Handlers run only after SubscribeToEvents, and a second
 * call unsubscribes first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Analytics.Events;
using Zaltanix.Core.Game.Analytics.Events;
using Zaltanix.Core.Game.Events;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Saves;
using static Zaltanix.IdleMarket.Saves.SaveSystem;
using Zaltanix.Messaging;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Market
{
    public class MarketAnalytics 
    {
        [Inject] private IMessageBus _messageBus;
        [Inject] private IAnalyticsProvider _analyticsProvider;
        [Inject] private MarketSystem _marketSystem;
        [Inject(Id = "localplayer")] private UserModel _userModel;
        [Inject] private ServerTimeController _timeController;

        /// <summary>
        /// Retention thresholds, in days since account creation, compared in OnGameStarted.
        /// </summary>
        private const int RETENTION_MILESTONE_1 = 3;
        private const int RETENTION_MILESTONE_2 = 7;
        private const int RETENTION_MILESTONE_3 = 14;

        /// <summary>
        /// Totals of watched videos that trigger a milestone event in OnVideoStarted.
        /// </summary>
        private const int WATCHED_VIDEOS_MILESTONE_1 = 50;
        private const int WATCHED_VIDEOS_MILESTONE_2 = 100;
        private const int WATCHED_VIDEOS_MILESTONE_3 = 500;

        protected int Evolution => _marketSystem.GetModel().evolution;
        protected int AccountCreationTime => _userModel.first_session;
        /// <summary>
        /// Server time, in seconds, of the last market evolution or new save model. When it was
        /// never stored it falls back to account creation time, so the first market counts from
        /// registration.
        /// </summary>
        protected int LastEvolutionTime
        {
            get => PlayerPrefs.HasKey($"LAST_EVOLUTION_TIME") ? PlayerPrefs.GetInt($"LAST_EVOLUTION_TIME") : AccountCreationTime;
            set => PlayerPrefs.SetInt($"LAST_EVOLUTION_TIME", value);
        }

        public bool IsSubscribedToEvents { get; private set; }

        public void Initialize()
        {
        }

        public void SubscribeToEvents()
        {
            // Unsubscribing first keeps a repeat call from registering each handler a second time.
            if (IsSubscribedToEvents)
            {
                UnSubscribeToEvents();
            }

            _messageBus.Subscribe<GameStartedEvent>(OnGameStarted);
            _messageBus.Subscribe<SaveModelCreatedEvent>(OnNewMarketModelCreated);
            _messageBus.Subscribe<ShopBuildEvent>(OnShopBuilt);
            _messageBus.Subscribe<ShopProductChangedEvent>(OnProductChanged);
            _messageBus.Subscribe<MarketEvolvedEvent>(OnMarketEvolved);
            _messageBus.Subscribe<VideoPlaybackStartedEvent>(OnVideoStarted);
            IsSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (!IsSubscribedToEvents) return;
            _messageBus.UnSubscribe<GameStartedEvent>(OnGameStarted);
            _messageBus.UnSubscribe<SaveModelCreatedEvent>(OnNewMarketModelCreated);
            _messageBus.UnSubscribe<ShopBuildEvent>(OnShopBuilt);
            _messageBus.UnSubscribe<ShopProductChangedEvent>(OnProductChanged);
            _messageBus.UnSubscribe<MarketEvolvedEvent>(OnMarketEvolved);
            _messageBus.UnSubscribe<VideoPlaybackStartedEvent>(OnVideoStarted);
            IsSubscribedToEvents = false;
        }

        protected bool HasBeenBuiltBefore(string shopId)
        {
            return PlayerPrefs.GetInt($"ANALYTICS/SHOPS/IS_BUILT/{shopId}") == 1;
        }

        /// <summary>
        /// The global IS_BUILT flag is written only once, but the global built time is overwritten
        /// on every call, so GetShopLastBuiltTime reports the most recent build. The
        /// MARKET_{evolution} keys keep a separate flag and time for each evolution.
        /// </summary>
        protected void SetAsBuilt(string shopId, int evolution)
        {
            if (!HasBeenBuiltBefore(shopId))
            {
                Debug.Log($"#Analytic# Shop {shopId} has not been built before. Saving its first built time ({_timeController.Time}) and flaggins as built.");
                PlayerPrefs.SetInt($"ANALYTICS/SHOPS/IS_BUILT/{shopId}", 1);
            }

            PlayerPrefs.SetInt($"ANALYTICS/SHOPS/TIME_BUILT/{shopId}", _timeController.Time);
            Debug.Log($"#Analytic# Flagging shop {shopId} as built and saving built time ({_timeController.Time})");
            PlayerPrefs.SetInt($"ANALYTICS/SHOPS/IS_BUILT/MARKET_{evolution}/{shopId}", 1);
            PlayerPrefs.SetInt($"ANALYTICS/SHOPS/TIME_BUILT/MARKET_{evolution}/{shopId}", _timeController.Time);
        }

        /// <summary>
        /// Falls back to account creation time for a shop never passed to SetAsBuilt.
        /// </summary>
        protected int GetShopLastBuiltTime(string shopId)
        {
            return PlayerPrefs.HasKey($"ANALYTICS/SHOPS/TIME_BUILT/{shopId}") ? PlayerPrefs.GetInt($"ANALYTICS/SHOPS/TIME_BUILT/{shopId}") : AccountCreationTime;
        }

        private void OnGameStarted(IMessageBusEvent eventData)
        {
            // Example: 8.5 days after registration, TotalDays is 8.5, so milestones 3 and 7 are
            // sent but not 14. These milestone events have no one-time key, so every game start
            // past a threshold sends them again.
            TimeSpan timeSinceAccountCreation = TimeSpan.FromSeconds(_timeController.Time - AccountCreationTime);
            Debug.Log($"#Analytic# Days since register: {timeSinceAccountCreation.TotalDays}");
            if (timeSinceAccountCreation.TotalDays >= RETENTION_MILESTONE_1)
            {
                SendRetentionAnalytic(RETENTION_MILESTONE_1);
            }

            if (timeSinceAccountCreation.TotalDays >= RETENTION_MILESTONE_2)
            {
                SendRetentionAnalytic(RETENTION_MILESTONE_2);
            }

            if (timeSinceAccountCreation.TotalDays >= RETENTION_MILESTONE_3)
            {
                SendRetentionAnalytic(RETENTION_MILESTONE_3);
            }
        }

        private void OnNewMarketModelCreated(IMessageBusEvent eventData)
        {
            SaveModelCreatedEvent saveData = eventData as SaveModelCreatedEvent;
            // Set before any shop analytic, so SendShopBuiltAnalytic measures its hours from this
            // moment.
            LastEvolutionTime = _timeController.Time;
            SendMarketEvolutionReachedAnalytic(saveData.model.evolution);
            foreach (GeneratorSaveModel generatorModel in saveData.model.zones.Values)
            {
                // Level 0 or below marks a shop that is not built, and it gets no build analytics.
                if (generatorModel.level <= 0) continue;

                // The first-time check must run before SetAsBuilt, which sets the flag it reads.
                if (!HasBeenBuiltBefore(generatorModel.id))
                {
                    SendShopBuiltForTheFirstTimeAnalytic(generatorModel.id);
                }

                SetAsBuilt(generatorModel.id, saveData.model.evolution);
                SendShopBuiltAnalytic(generatorModel.id, saveData.model.evolution);
            }
        }

        private void OnShopBuilt(IMessageBusEvent eventData)
        {
            ShopBuildEvent shopBuildEvent = eventData as ShopBuildEvent;
            if (shopBuildEvent == null) return;

            if (!HasBeenBuiltBefore(shopBuildEvent.Generator.GetId()))
            {
                SendShopBuiltForTheFirstTimeAnalytic(shopBuildEvent.Generator.GetId());
            }

            // Uses the market system's current evolution, not a value carried by the event.
            SetAsBuilt(shopBuildEvent.Generator.GetId(), Evolution);
            SendShopBuiltAnalytic(shopBuildEvent.Generator.GetId(), Evolution);
        }

        private void OnProductChanged(IMessageBusEvent eventData)
        {
            ShopProductChangedEvent shopProductChangedEvent = eventData as ShopProductChangedEvent;
            if (shopProductChangedEvent == null) return;

            SendProductReachedAnalytic(shopProductChangedEvent.generator.id, shopProductChangedEvent.generator.ProductIndex, Evolution);
            // At or above max level, the current product and the shop itself are also marked
            // completed, after the product-reached event.
            if (shopProductChangedEvent.generator.level >= shopProductChangedEvent.generator.MaxLevel)
            {
                SendProductAbandonedAnalytic(shopProductChangedEvent.generator.id, shopProductChangedEvent.generator.ProductIndex, Evolution);
                SendShopReachedMaxLevelAnalytic(shopProductChangedEvent.generator.id, Evolution);
            }
        }

        private void OnMarketEvolved(IMessageBusEvent eventData)
        {
            MarketEvolvedEvent evolvedEvent = eventData as MarketEvolvedEvent;
            // Reset so shops built in the new market count their hours from this evolution.
            LastEvolutionTime = _timeController.Time;
            SendMarketEvolutionReachedAnalytic(evolvedEvent.evolution);
        }
        
        private void OnVideoStarted(IMessageBusEvent eventData)
        {
	        // Example: a total of 120 sends milestones 50 and 100. As with retention, each later
	        // event past a threshold sends them again.
	        int totalVideos = (eventData as VideoPlaybackStartedEvent).videoCountTotal;
	        
            Debug.Log($"#Analytics# Total videos watched: {totalVideos}");
            
            if (totalVideos >= WATCHED_VIDEOS_MILESTONE_1)
            {
                SendWatchedVideosAnalytic(WATCHED_VIDEOS_MILESTONE_1);
            }

            if (totalVideos >= WATCHED_VIDEOS_MILESTONE_2)
            {
                SendWatchedVideosAnalytic(WATCHED_VIDEOS_MILESTONE_2);
            }

            if (totalVideos >= WATCHED_VIDEOS_MILESTONE_3)
            {
                SendWatchedVideosAnalytic(WATCHED_VIDEOS_MILESTONE_3);
            }
        }

        /// <summary>
        /// Example: world MARKET_2, level shopA and phase PRODUCT_1 give
        /// ONE_TIME_ANALYTICS/MARKET_2/shopA/PRODUCT_1/ followed by the status. The level and phase
        /// segments are left out when the event lacks them.
        /// </summary>
        private static string GenerateNonRepeatableAnalyticKey(ProgressEvent progressEvent)
        {
            StringBuilder analyticKey = new StringBuilder();
            analyticKey.Append("ONE_TIME_ANALYTICS");
            analyticKey.Append("/");
            analyticKey.Append(progressEvent.world);

            if (progressEvent.HasLevel)
            {
                analyticKey.Append("/");
                analyticKey.Append(progressEvent.level);
            }

            if (progressEvent.HasPhase)
            {
                analyticKey.Append("/");
                analyticKey.Append(progressEvent.phase);
            }

            analyticKey.Append("/");
            analyticKey.Append(progressEvent.status);

            return analyticKey.ToString();
        }

        private void SendNonRepeatableProgressEvent(ProgressEvent progressEvent)
        {
            string analyticKey = GenerateNonRepeatableAnalyticKey(progressEvent);
            // GetInt returns 0 for a missing key, so only a stored 1 blocks the send. The flag is
            // stored before sending, so it stays set even if a send throws.
            if (PlayerPrefs.GetInt(analyticKey) == 1)
            {
                Debug.LogWarning($"#Analytic# Ignoring one time progress event {analyticKey}. It has already been sent before.");
                return;
            }
            
            PlayerPrefs.SetInt(analyticKey, 1);

            _analyticsProvider.SendEvent(progressEvent);
            
            DesignEvent designEvent = CreateDesignEvent(progressEvent);
            _analyticsProvider.SendEvent(designEvent);
        }

        /// <summary>
        /// With level and phase, the parameters are Progress, status, Product, world and level, and
        /// the action is the phase. With level only, they are Progress, status, Shop and world, and
        /// the action is the level. Otherwise they are Progress, status and Market, and the action
        /// is the world. The score is passed through as the last argument.
        /// </summary>
        private DesignEvent CreateDesignEvent(ProgressEvent progressEvent)
        {
            List<string> parameters = new List<string>();
            parameters.Add("Progress");
            parameters.Add(progressEvent.status.ToString());

            string action;
            
            if (progressEvent.HasLevel && progressEvent.HasPhase)
            {
                parameters.Add("Product");
                parameters.Add(progressEvent.world);
                parameters.Add(progressEvent.level);
                action = progressEvent.phase;
            }
            else if (progressEvent.HasLevel)
            {
                parameters.Add("Shop");
                parameters.Add(progressEvent.world);
                action = progressEvent.level;
            }
            else
            {
                parameters.Add("Market");
                action = progressEvent.world;
            }
                
            DesignEvent designEvent = new DesignEvent(action, null, parameters, progressEvent.score);
            return designEvent;
        }

        /// <summary>
        /// Example: at level 5 it compares FindIndexForLevel(5) with FindIndexForLevel(4) and sends
        /// product-reached only when they differ. Level 0 returns early because there is no
        /// previous level.
        /// </summary>
        private void SendShopUpgradedAnalytic(GeneratorModel generatorModel, int evolution)
        {
            int level = generatorModel.level;
            int previousLevel = level - 1;
            if (previousLevel < 0) return;

            int currentProductIndex = generatorModel.FindIndexForLevel(level);
            int previousProductIndex = generatorModel.FindIndexForLevel(previousLevel);

            if (previousProductIndex != currentProductIndex)
            {
                SendProductReachedAnalytic(generatorModel.id, generatorModel.ProductIndex, evolution);
            }
        }
        
        private void SendProductReachedAnalytic(string shopId, int productIndex, int evolution)
        {
            // Reaching product N first completes product N-1. Repeats are dropped by the one-time
            // key, so calling this for an already reached product sends nothing new.
            if (productIndex > 0)
            {
                SendProductAbandonedAnalytic(shopId, productIndex - 1, evolution);
            }
            
            string world = "MARKET_" + evolution;
            string level = shopId;
            string phase = "PRODUCT_" + productIndex;
            // Integer seconds since the shop's last build, divided by 3600 and floored: 9000
            // seconds gives 2 hours.
            int timeInHours = Mathf.FloorToInt((_timeController.Time - GetShopLastBuiltTime(shopId)) / 60f / 60f);
            ProgressEvent progressEvent = new ProgressEvent(ProgressEvent.EStatus.REACHED, world, level, phase, timeInHours);
            SendNonRepeatableProgressEvent(progressEvent);
        }

        private void SendProductAbandonedAnalytic(string shopId, int productIndex, int evolution)
        {
            // Lets callers pass index -1 without sending anything.
            if (productIndex < 0) return;
            
            string world = "MARKET_" + evolution;
            string level = shopId;
            string phase = "PRODUCT_" + productIndex;
            int timeInHours = Mathf.FloorToInt((_timeController.Time - GetShopLastBuiltTime(shopId)) / 60f / 60f);
            ProgressEvent progressEvent = new ProgressEvent(ProgressEvent.EStatus.COMPLETED, world, level, phase, timeInHours);
            SendNonRepeatableProgressEvent(progressEvent);
        }

        private void SendShopBuiltAnalytic(string shopId, int evolution)
        {
            string world = "MARKET_" + evolution;
            string level = shopId;
            int timeInHours = Mathf.FloorToInt((_timeController.Time - LastEvolutionTime) / 60f / 60f);
            // No phase is given, so the key and design event describe the shop within this market.
            ProgressEvent progressEvent = new ProgressEvent(ProgressEvent.EStatus.REACHED, world, level, timeInHours);
            SendNonRepeatableProgressEvent(progressEvent);
            // Every built shop also reaches its first product, index 0, which completes nothing
            // before it.
            SendProductReachedAnalytic(shopId, 0, evolution);
        }
        
        private void SendShopBuiltForTheFirstTimeAnalytic(string shopId)
        {
            string level = shopId;
            int timeInHours = Mathf.FloorToInt((_timeController.Time - AccountCreationTime) / 60f / 60f);
            // Unlike the other shop events, no MARKET_ value is passed, so the one-time key is the
            // same in every evolution and fires once per shop. Hours count from account creation.
            ProgressEvent progressEvent = new ProgressEvent(ProgressEvent.EStatus.REACHED, level, timeInHours);
            SendNonRepeatableProgressEvent(progressEvent);
        }

        private void SendShopReachedMaxLevelAnalytic(string shopId, int evolution)
        {
            string world = "MARKET_" + evolution;
            string level = shopId;
            int timeInHours = Mathf.FloorToInt((_timeController.Time - GetShopLastBuiltTime(shopId)) / 60f / 60f);
            ProgressEvent progressEvent = new ProgressEvent(ProgressEvent.EStatus.COMPLETED, world, level, timeInHours);
            SendNonRepeatableProgressEvent(progressEvent);
        }
        
        private void SendMarketEvolutionReachedAnalytic(int evolution)
        {
            // Example: evolution 2 sends COMPLETED for MARKET_1 and then REACHED for MARKET_2,
            // while evolution 0 sends only REACHED for MARKET_0. Hours count from account creation
            // in both cases.
            bool hadMarketPreviously = evolution > 0;
            int timeInHours = Mathf.FloorToInt((_timeController.Time - AccountCreationTime) / 60f / 60f);
            if (hadMarketPreviously)
            {
                ProgressEvent completedMarketPreviousPhase = new ProgressEvent(ProgressEvent.EStatus.COMPLETED, "MARKET_" + (evolution - 1), timeInHours);
                SendNonRepeatableProgressEvent(completedMarketPreviousPhase);
            }
            
            ProgressEvent reachedCurrentPhase = new ProgressEvent(ProgressEvent.EStatus.REACHED, "MARKET_" + evolution, timeInHours);
            SendNonRepeatableProgressEvent(reachedCurrentPhase);
        }

        private void SendRetentionAnalytic(int day)
        {
            string[] categories =
            {
                "Retention"
            };
            MilestoneEvent milestoneEvent = new MilestoneEvent("DAY", categories, day);
            _analyticsProvider.SendEvent(milestoneEvent);
        }

        private void SendWatchedVideosAnalytic(int milestone)
        {
            string[] categories =
            {
                "Videos",
                "Watched",
                "Milestones"
            };
            MilestoneEvent milestoneEvent = new MilestoneEvent("VIDEO", categories, milestone);
            _analyticsProvider.SendEvent(milestoneEvent);
        }
    }
}
