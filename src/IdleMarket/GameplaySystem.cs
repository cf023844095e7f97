/*
 * Runs the market gameplay loop. Init sets up the injected systems in a fixed order and loads the
 * saved market model, then waits for decorations to load. OnVisualDataLoadFinish finishes setup:
 * it resumes play, marks the system initialized and starts at most one pending tutorial. Update
 * ticks the systems each frame only while the loop is both running and initialized. When the
 * market model reports it is ready to evolve, ticking stops, an additive animation scene loads, a
 * fresh save that carries a few fields over is written, and Init runs again. The class also works
 * out video power-up timing from server time and the user model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Evolution;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.PathFinding;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.IdleMarket.Saves;
using Zaltanix.IdleMarket.Selection;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.VIP;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.kernel;
using Zaltanix.Messaging;
using Zaltanix.UnitWalk;
using DG.Tweening;
using Game.Scripts.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Zenject;

namespace Zaltanix.IdleMarket
{
	public class GameplaySystem : MonoBehaviour
    {
        #region Inspector Variables
        
        /// <summary>
        /// Clicking this button toggles between Pause and Resume; its listener is registered in
        /// Init.
        /// </summary>
        public MarketButton _pauseButton;

        #endregion

        #region Private Variables

        /// <summary>
        /// Works with IsRunning to gate Update. It is set only at the end of OnVisualDataLoadFinish
        /// and cleared as soon as the model is ready to evolve, so no system ticks while the market
        /// is rebuilt.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Callback for the current Init call; it runs at the end of OnVisualDataLoadFinish and is
        /// then cleared.
        /// </summary>
        private Action _onCompleteInit;

        #endregion

        #region Injected Variables

        [Inject]
        protected IMessageBus MessageBus { get; private set; }
        [Inject]
        public MarketSystem MarketSystem { get; private set; }
        [Inject]
        public UISystem UiSystem { get; private set; }
        [Inject]
        public MoneyVanSystem MoneyVanSystem { get; private set; }
        [Inject]
        public TutorialSystem TutorialSystem { get; private set; }

        [Inject]
        private ServerTimeController _serverTimeController;
        [Inject]
        private PeopleSystem _peopleSystem;
        [Inject]
        private AudioSystem _audioSystem;
        [Inject]
        private VIPSystem _peopleVIPSystem;
        [Inject(Id = "gameplay")]
        private GameObjectPool _gameplayPool;
        [Inject]
        private DiContainer _container;
        [Inject]
        private SelectSystem _selectSystem;
        [Inject]
        private CheckoutSystem _checkoutSystem;
        [Inject]
        private SaveSystem _saveSystem;
        [Inject]
        private CarSystem _carSystem;
        [Inject]
        private PathFindingSystem _pathFindingSystem;
        [Inject]
        private PremiumResearchRuntimeModel _premiumResearchRuntimeModel;
        [Inject]
        private PremiumResearchController _premiumResearchController;
        [Inject]
        public BoostersSystem BoostersSystem;
        [Inject]
        private KernelSettings _kernelSettings;
        [Inject(Id = "localplayer")] 
        protected UserModel _userModel;
        [Inject]
        private MarketGameStaticModel _gameStaticModel;
        [Inject]
        private QuestController _questController;
        [Inject]
        private MarketAnalytics _marketAnalytics;
        [Inject]
        private UnitWalkSystem _unitWalkSystem;

        #endregion

        #region Public Methods

        public MarketModel GetMarketModel()
        {
            return MarketSystem.GetModel();
        }
        
        /// <summary>
        /// Stays false until the first Resume at the end of setup, so Update does nothing before
        /// then.
        /// </summary>
        public bool IsRunning { get; private set; }

        public void Pause()
        {
            IsRunning = false;
            // Pauses only tweens tagged with the Gameplay id; other DOTween tweens keep running.
            DOTween.Pause("Gameplay");
        }

        public void Resume()
        {
            IsRunning = true;
            DOTween.Play("Gameplay");
        }

        private void OnPauseButtonClicked()
        {
            if (IsRunning == true)
            {
                Pause();
            }
            else
            {
                Resume();
            }
        }

        #region Inits

        /// <summary>
        /// Only the first half of setup runs synchronously. Everything after RefreshDecorations
        /// runs in OnVisualDataLoadFinish, so onComplete fires later and not before this method
        /// returns. OnChangeEvolutionVisuals calls it again with no callback.
        /// </summary>
        public void Init(Action onComplete = null)
        {
            _onCompleteInit = onComplete;
            
            _unitWalkSystem.Initialize(Time.time);

            // Removing before adding keeps a single listener when Init runs again after an
            // evolution; a duplicate would toggle twice per click and cancel itself out.
            _pauseButton.onClick.RemoveListener(OnPauseButtonClicked);
            _pauseButton.onClick.AddListener(OnPauseButtonClicked);

            Application.targetFrameRate = 60;
            // Presizes DOTween's pools for 500 tweeners and 350 sequences.
            DOTween.SetTweensCapacity(500, 350);

            _gameplayPool.Init();

            // The save system gets its back reference to this object before it initializes and
            // before the market model is loaded through it.
            _saveSystem.gameplaySystem = this;
            _saveSystem.Initialize();
            _saveSystem.SubscribeToEvents();

            _marketAnalytics.Initialize();
            _marketAnalytics.SubscribeToEvents();

            MarketSystem.SubscribeToEvents();
            // After an evolution, this reads back through the same save system that
            // OnChangeEvolutionVisuals has just written to.
            MarketModel model = _saveSystem.LoadMarketModel();
            MarketSystem.Init(model);

            _peopleSystem.Init();
            _peopleVIPSystem.Init();
            
            BoostersSystem.Init();

            _selectSystem.Init();
			
            _pathFindingSystem.Init();
            
            _premiumResearchController.Initialize();

            // Setup continues asynchronously, with OnVisualDataLoadFinish passed as the completion
            // callback.
            MarketSystem.RefreshDecorations(OnVisualDataLoadFinish);
        }

        /// <summary>
        /// Second half of setup. Generator controllers, market visuals and pathfinding are
        /// refreshed only once decorations exist; then the UI, premium research and money vans are
        /// set up.
        /// </summary>
        private void OnVisualDataLoadFinish()
        {
            MarketSystem.RefreshGeneratorControllers();

            MarketSystem.RefreshMarketVisuals();
            _pathFindingSystem.Manage();

            UiSystem.Initialize();

            _premiumResearchController.RefreshAll();

            MoneyVanSystem.Initialize();

            // Resume plus the flag below let Update start ticking on the following frames.
            Resume();

            _isInitialized = true;
            
            // The checks run in priority order and start at most one tutorial per setup; a later
            // tutorial waits until no earlier one should start.
            TutorialSystem.SyncWithServer();
            TutorialSystem.CompleteFinishedTutorials();
            if (TutorialSystem.ShouldStartTutorial(ETutorial.Basic))
            {
                TutorialSystem.StartTutorial(ETutorial.Basic);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.UpgradeShop))
            {
                TutorialSystem.StartTutorial(ETutorial.UpgradeShop);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.UpgradeParking))
            {
                TutorialSystem.StartTutorial(ETutorial.UpgradeParking);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.UpgradeCheckout))
            {
                TutorialSystem.StartTutorial(ETutorial.UpgradeCheckout);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.MoneyVans))
            {
                TutorialSystem.StartTutorial(ETutorial.MoneyVans);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.BuildBackery))
            {
                TutorialSystem.StartTutorial(ETutorial.BuildBackery);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.Evolution))
            {
                TutorialSystem.StartTutorial(ETutorial.Evolution);
            }

            // Clearing after the invoke makes each callback run once, even if this method runs
            // again without a new Init.
            _onCompleteInit?.Invoke();
            _onCompleteInit = null;
        }

        #endregion

        #region MonoBehaviour

        private void Update()
        {
            if (IsRunning == false)
            {
                return;
            }

            if (_isInitialized == false)
            {
                return;
            }
            
            // The walk system's previous job is ended and its events processed before a new job
            // starts with this frame's delta; the other systems then tick in a fixed order.
            _unitWalkSystem.EndJob();

            _unitWalkSystem.ProcessEvents();

            float deltaTime = Time.deltaTime;
            
            _unitWalkSystem.StartJob(Time.deltaTime);
            
            _selectSystem.Tick(deltaTime);
            MarketSystem.Tick(deltaTime);
            _peopleSystem.Tick(deltaTime);
            _peopleVIPSystem.Tick(deltaTime);
            _carSystem.Tick(deltaTime);
            _checkoutSystem.PlacePeopleOnCheckouts();

            MoneyVanSystem.Tick(Time.deltaTime);

            // Deleted people and cars are processed only after every system has ticked for the
            // frame.
            _peopleSystem.ProcessDeletedPeople();
            _carSystem.ProcessDeletedCars();

            // Clearing _isInitialized stops ticking from the next frame until the rebuild sets it
            // again; UI, boosters and audio still tick for the rest of this frame.
            if (MarketSystem.GetModel().readyToEvolve == true)
            {
                _isInitialized = false;
                EvolveMarket();
            }

            UiSystem.Tick(deltaTime);
            BoostersSystem.Tick(deltaTime);
            _audioSystem.UpdateSystem(deltaTime);
        }

        /// <summary>
        /// Unity passes true when the app goes to the background and false when it returns; each
        /// case is published as its own message bus event.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                MessageBus.Notify(new GameReturnsFromBackgroundEvent());
            }
            else
            {
                MessageBus.Notify(new GameGoesToBackgroundEvent());
            }
        }

        #endregion

        /// <summary>
        /// Hides the open menu, then runs the evolution sequence as a coroutine on this component.
        /// </summary>
        private void EvolveMarket()
        {
            UiSystem.HideCurrentMenu();
            StartCoroutine(PlayEvolutionAnimation());
        }

        /// <summary>
        /// Silences music unless it is muted, loads the animation scene additively and waits for
        /// it. The market is rebuilt right after the animation starts, and
        /// OnEvolutionAnimationFinished later restores music and the UI. If the loaded scene has no
        /// animation controller, the coroutine stops there.
        /// </summary>
        IEnumerator PlayEvolutionAnimation()
        {
            if (!_audioSystem.IsMute(AudioSystem.ECategory.MUSIC))
            {
                _audioSystem.SetVolume(AudioSystem.ECategory.MUSIC, 0f, 1f);
            }
            
            AsyncOperation loadOperation = SceneManager.LoadSceneAsync("Market - Evolution Animation", LoadSceneMode.Additive);
            while (!loadOperation.isDone)
            {
                yield return loadOperation.progress;
            }

            EvolutionAnimationController controller = FindObjectOfType<EvolutionAnimationController>();
            if (controller == null)
            {
                yield break;
            }

            controller.StartAnimation(MarketSystem, MarketSystem.GetModel().evolution, null, OnEvolutionAnimationFinished);
            // Because the rebuild runs right after StartAnimation, the new evolution is set up
            // behind the running animation.
            OnChangeEvolutionVisuals();
        }

        /// <summary>
        /// Clears cars, people and generators, then writes a fresh initial save that keeps only
        /// evolution, customers served, statistics, the current quest and the video power-up end
        /// time. All other progress starts from the initial model. The save is announced on the
        /// message bus, and Init rebuilds the market with no completion callback.
        /// </summary>
        private void OnChangeEvolutionVisuals()
        {
            Debug.Log("Evolution changing visuals");

            _carSystem.DeleteAll();
            _peopleSystem.DeleteAll();
            MarketSystem.DeleteAllGenerators();
            
            // Recorded before the statistics are copied into the new save below.
            MarketSystem.SetStatistic("REACH_EVOLUTION", MarketSystem.GetModel().evolution);
            SaveModel model = SaveModel.CreateInitialModel(_gameStaticModel);
            model.evolution = MarketSystem.GetModel().evolution;
            model.customersServed = MarketSystem.GetModel().customersServed;
            model.statistics = MarketSystem.GetModel().statistics;
            model.currentQuest = MarketSystem.GetModel().currentQuest;
            model.finishVideoPowerUpTimestamp = MarketSystem.GetModel().finishVideoPowerUpTimestamp;
            
            _saveSystem.Save(model, false);

            MessageBus.Notify(new SaveSystem.SaveModelCreatedEvent(model));
            
            Init();
        }

        /// <summary>
        /// Restores music unless muted and unloads the animation scene. It points the camera's
        /// priority bounds at the objects named cameraBound1 and cameraBound2. A missing object
        /// sets its bound to null, so no bound from the previous evolution remains.
        /// </summary>
        void OnEvolutionAnimationFinished()
        {
            if (!_audioSystem.IsMute(AudioSystem.ECategory.MUSIC))
            {
                _audioSystem.SetVolume(AudioSystem.ECategory.MUSIC, 1f, 1f);
            }
            
            Debug.Log("Evolution finished");
            SceneManager.UnloadSceneAsync("Market - Evolution Animation");
            
            GameObject priorityBound1 = GameObject.Find("cameraBound1");
            GameObject priorityBound2 = GameObject.Find("cameraBound2");

            if (priorityBound1 != null)
            {
                UiSystem.WorldCameraMovement.priorityBound1 = priorityBound1.transform;
            }
            else
            {
                UiSystem.WorldCameraMovement.priorityBound1 = null;
            }
            if (priorityBound2 != null)
            {
                UiSystem.WorldCameraMovement.priorityBound2 = priorityBound2.transform;
            }
            else
            {
                UiSystem.WorldCameraMovement.priorityBound2 = null;
            }
            
            UiSystem.ShowMainMenu(0.2f);
        }

        /// <summary>
        /// Extends the video power-up end time by the bonus duration, counting from now if it has
        /// already expired, and caps it at now plus the maximum. With duration 300, maximum 900 and
        /// now 1000, an expired end becomes 1300. An end of 1700 becomes 2000, which exceeds 1900
        /// and is capped to 1900. The ad campaign counter rises only while the video wait window is
        /// not running.
        /// </summary>
        public void AddVideoPowerUp()
        { 
            int serverTimestamp = _serverTimeController.GetServerTimestamp();

            MarketModel model = GetMarketModel();

            if (!IsMultiplyPriceLocked())
            {
                model.videosWatchedForAdCampaign++;
            }
            
            if (model.finishVideoPowerUpTimestamp < serverTimestamp)
            {
                model.finishVideoPowerUpTimestamp = serverTimestamp + GetVideoBonusDuration();
            }
            else
            {
                model.finishVideoPowerUpTimestamp += GetVideoBonusDuration();
            }

            if (model.finishVideoPowerUpTimestamp > serverTimestamp + GetMaxVideoPowerUpDuration())
            {
                model.finishVideoPowerUpTimestamp = serverTimestamp + GetMaxVideoPowerUpDuration();
            }
        }

        public bool IsMultiplyPriceLocked()
        {
            // Locked while the wait time since the last video reward has not run out, that is
            // while GetVideoBonusTimeLeft is positive.
            return GetVideoBonusTimeLeft() > 0;
        }

        /// <summary>
        /// Referida a si queda tiempo aún restante de multiplicador de precios activo.
        /// </summary>
        public int GetVideoMultiplierTimeLeft()
        {
            int coolDownMultiplierEndTimestamp = GetMarketModel().finishVideoPowerUpTimestamp;

            int serverTimestamp = _serverTimeController.GetServerTimestamp();
            
            // Turns negative once the end time has passed: an end of 1300 checked at 1400 gives
            // -100.
            return coolDownMultiplierEndTimestamp - serverTimestamp;
        }

        /// <summary>
        /// Referida a si aún queda tiempo para que el player pueda volver a ver más videos
        /// para activar bonificaciones de dinero.
        /// </summary>
        public int GetVideoBonusTimeLeft()
        {
            int serverTimestamp = _serverTimeController.GetServerTimestamp();
            
            int stateTime = _userModel.video_reward_time;
            int waitTime = MarketConfigurationStaticModel.videoWaitTime;

            // Positive while waiting. A reward at 1000 with a 600 wait gives 100 at time 1500 and
            // -100 at time 1700.
            return stateTime + waitTime - serverTimestamp;
        }

        public int GetVideoBonusDuration()
        {
            return MarketConfigurationStaticModel.videoPowerUpDuration;
        }

        public int GetMaxVideoPowerUpDuration()
        {
            // The cap grows with the premium research bonus, which raises how far AddVideoPowerUp
            // can stack the power-up.
            return MarketConfigurationStaticModel.maxVideoPowerUpDuration + _premiumResearchRuntimeModel.maxVideoPowerUp;
        }

        private void OnDestroy()
        {
            // Shuts down the walk system when this component is destroyed.
            _unitWalkSystem.Finish();
        }

        #endregion

        #region Generator Zones
        [Serializable]
        private class ZoneEntry
        {
            public string name;
            public GeneratorControllerBase controller;
        }
        
        private Dictionary<string, GeneratorControllerBase> _generatorControllers = new Dictionary<string, GeneratorControllerBase>();

        #endregion
    }
}
