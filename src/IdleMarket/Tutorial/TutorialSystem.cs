/*
 * Tracks step progress for the tutorials listed in settings, decides when each should start or be
 * forced complete, and relays game events to the scene's tutorial controller. Progress is one
 * integer per tutorial: the last completed step. It is loaded from PlayerPrefs at construction,
 * reconciled with server progress in SyncWithServer, written to PlayerPrefs on every step and sent
 * to the server on the last step. Start rules depend on enum order: a tutorial waits for every
 * tutorial numbered between Basic and itself. Money and menu-close events can also start the
 * bakery or evolution tutorial, or show a quantities popup.
 */
using System;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Base.Model.Progress;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.progress;
using zaltanix.input;
using Zaltanix.Core.Game.World.Interaction;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Selection;
using Zaltanix.IdleMarket.UI;
using UnityEngine;
using static Zaltanix.IdleMarket.Selection.SelectController;
using DG.Tweening;
using Zenject;

namespace Zaltanix.IdleMarket.Tutorial
{
	public class TutorialSystem
	{
		/// <summary>
		/// Every lookup scans this array linearly by Id and returns the first match, so duplicate
		/// Ids hide the later entries.
		/// </summary>
		[Serializable]
		public struct Settings
		{
			public Tutorial[] Tutorials;
		}

		/// <summary>
		/// Finds the scene's TutorialsController on first use and caches it. If none exists, the
		/// search repeats on each access and returns null.
		/// </summary>
		public TutorialsController Controller {
			get {
				if (_controller == null) {
					_controller = GameObject.FindObjectOfType<TutorialsController>();
				}
				return _controller;
			}
		}

		/// <summary>
		/// Same lazy lookup and caching as Controller, applied to the scene's filtered input
		/// module.
		/// </summary>
		public FilteredInputModule Input {
			get {
				if (_input == null) {
					_input = GameObject.FindObjectOfType<FilteredInputModule>();
				}
				return _input;
			}
		}

		private readonly Settings _settings;
		private readonly IGameDynamicModel _gameDynamicModel;
		private readonly CallFactory _callFactory;
		private readonly IAnalyticsProvider _analytics;
		private readonly SelectSystem _selectSystem;
		private readonly GameSettings _gameSettings;
		private readonly GameplaySystem _gameplaySystem;

		/// <summary>
		/// Field injection runs after the constructor, so this field is still unset while
		/// LoadFromDisk runs.
		/// </summary>
		[Inject] private UISystem _uiSystem;
		private TutorialsController _controller;
		private FilteredInputModule _input;

		/// <summary>
		/// Categories end in a slash so that joining a category and a name yields controller events
		/// such as "People/SPAWNED_FROM_CAR" or "Ui/Open/" followed by the menu name.
		/// </summary>
		private const string PeopleEventCategory = "People/";
		private const string UiEventCategory = "Ui/";
		private const string UiOpenEventCategory = "Open/";
		private const string UiCloseEventCategory = "Close/";
		private const string ProductEventCategory = "Product/";
		private const string ParkingEventCategory = "Parking/";
		private const string EmployeeEventCategory = "Employee/";
		private const string ShopEventCategory = "Shop/";
		private const string MoneyVanCategory = "Money Van/";

		/// <summary>
		/// Product and parking both use UPGRADED; their different categories keep the final event
		/// strings distinct.
		/// </summary>
		private const string ProductUpgradedEventName = "UPGRADED";
		private const string PeopleSpawnedFromCarEventName = "SPAWNED_FROM_CAR";
		private const string PeoplePayInCheckoutEventName = "PAY_IN_CHECKOUT";
		private const string ParkingUpgradedEventName = "UPGRADED";
		private const string ParkingMarketingUpgradedEventName = "MARKETING_UPGRADED";
		private const string EmployeeHiredEventName = "HIRED";
		private const string MoneyVanClaimedEventName = "CLAIMED";
		private const string ShopBuildEventName = "BUILD";
		private const string PeopleBuyProductStartEventName = "BUY_START";
		private const string PeopleBuyProductFinishEventName = "BUY_FINISH";
		private const string PeopleCheckoutStartEventName = "CHECKOUT_START";
		private const string PeopleCheckoutFinishEventName = "CHECKOUT_FINISH";

		public TutorialSystem(Settings settings,
		                      SelectSystem selectSystem,
		                      [Inject(Id = "localplayer")] IGameDynamicModel gameDynamicModel,
		                      CallFactory callFactory,
		                      IAnalyticsProvider analytics,
		                      GameSettings gameSettings,
		                      GameplaySystem gameplaySystem)
		{
			_gameDynamicModel = gameDynamicModel;
			_callFactory = callFactory;
			_settings = settings;
			_analytics = analytics;
			_selectSystem = selectSystem;
			_gameSettings = gameSettings;
			_gameplaySystem = gameplaySystem;

			// Runs during construction, so in-memory progress starts from PlayerPrefs before any
			// server sync happens.
			LoadFromDisk();
		}

		private void LoadFromDisk()
		{
			Tutorial tutorial;
			for (int i = 0; i < _settings.Tutorials.Length; i++) {
				tutorial = _settings.Tutorials[i];
				LoadFromDisk(tutorial.Id);
			}
		}

		private void LoadFromDisk(ETutorial tutorialId)
		{
			Tutorial model = FindTutorial(tutorialId);

			if (model == null) {
				return;
			}

			// The key is the enum name. A missing key reads as 0 in PlayerPrefs, which means no
			// step completed.
			model.LastCompletedStep = PlayerPrefs.GetInt(model.Id.ToString());
		}

		///<summary>
		/// The tutorials mustn't jump steps. This function makes sure that
		/// if all steps leading to an specific one were completed, then the
		/// tutorial can be complete.
		///</summary>
		public void SyncWithServer()
		{
			Tutorial tutorial;
			int progress;
			int i;

			for (i = 0; i < _settings.Tutorials.Length; i++) {
				tutorial = _settings.Tutorials[i];
				progress = FindProgress(tutorial);

				Debug.Log("#Tutorial# Tutorial " + tutorial.Id + " progress is at " + progress);

				// The server level is replayed from step 1, and each step overwrites the stored
				// value. So when the server level is at least 1, local progress ends exactly at
				// that level: local 5 with server 3 leaves 3. A server level of 0 leaves local
				// progress untouched.
				for (int j = 1; j <= progress; j++) {
					CompleteStepLocal(tutorial, j);
				}

				// Both branches change memory only, not PlayerPrefs. With Steps 4, progress of 4
				// or more marks the tutorial complete. Anything less is capped at Steps-1 by
				// UncompleteLocal.
				if (AreAllStepsCompleted(tutorial)) {
					CompleteLocal(tutorial);
				} else  {
					UncompleteLocal(tutorial);
				}
			}
		}

		/// <summary>
		/// Goes through Complete, so a forced tutorial still gets its PlayerPrefs write, server
		/// save and analytics.
		/// </summary>
		public void CompleteFinishedTutorials()
		{
			Tutorial tutorial;
			for (int i = 0; i < _settings.Tutorials.Length; i++) {
				tutorial = _settings.Tutorials[i];

				if (IsCompleted(tutorial.Id) == false && ShouldBeCompleted(tutorial.Id)) {
					Debug.Log("#Tutorial# Tutorial " + tutorial.Id + " was not completed correctly but can't be repeated. Forcing complete now.");
					Complete(tutorial.Id);
				}
			}
		}

		/// <summary>
		/// These forward straight to Controller, so they need a TutorialsController in the scene.
		/// </summary>
		public void ShowUiPointer(GameObject element, Vector2 value) => Controller.ShowUiPointer(element, value);
		public void HideUiPointer() => Controller.HideUiPointer();
		public void PauseSystems() => Controller.PauseSystems();
		public void ResumeSystems() => Controller.ResumeSystems();
		public void ShowBlackCover(float duration, Action onFinished = null) => Controller.ShowBlackCover(duration, onFinished);
		public void HideBlackCover(float duration, Action onFinished = null) => Controller.HideBlackCover(duration, onFinished);
		public void ShowDialog(string messageKey, string sheet, TutorialDialog.Face face = TutorialDialog.Face.Normal, Action onLineDispatched = null) => Controller.ShowDialog(messageKey, sheet, face, onLineDispatched, null);
		/// <summary>
		/// Wraps the callback so the controller always gets a non-null action, even when onFinished
		/// is null.
		/// </summary>
		public void HideDialog(Action onFinished = null) => Controller.HideDialog(() => {onFinished?.Invoke();});
		public void ShowWorldPointer(Vector3 worldPoint, Action onFinished = null) => Controller.ShowWorldPointer(worldPoint, onFinished);
		public void HideWorldPointer(Action onFinished = null) => Controller.HideWorldPointer(onFinished);

		/// <summary>
		/// Restricts clicks to one named object, filters selection to the INVALID type, and locks
		/// the camera. UnlockInput reverses all three.
		/// </summary>
		public void LockInput(string allowedElementName)
		{
			Debug.Log("#Input# Input locked to " + allowedElementName);
			Input.clickableObject = allowedElementName;
			_selectSystem.Filter(eType.INVALID);
			LockCamera();
		}

		public void LockInputToGeneratorType(eType type)
		{
			// The name literal becomes the only clickable object. The Filter call after it
			// replaces the INVALID filter set by LockInput with the requested type.
			LockInput("perrico_bonico_123");
			_selectSystem.Filter(type);
		}

		/// <summary>
		/// Also clears the extra clickable list and both touch callbacks. This class never sets
		/// those, so this resets anything assigned to them elsewhere.
		/// </summary>
		public void UnlockInput()
		{
			Debug.Log("#Input# Input unlocked for all elements.");
			Input.clickableObject = null;
			Input.clickableWithoutCallbackObjects = null;
			Input.onTouchUnhandled = null;
			Input.onTouchHandled = null;
			_selectSystem.Unfilter();
			UnlockCamera();
		}

		public void MoveCamera(Vector3 focusPoint, float duration, Action onFinish = null)
		{
			Controller.MoveCamera(focusPoint, duration, onFinish);
		}

		public void LockCamera() => Controller.LockCamera();
		public void UnlockCamera() => Controller.UnlockCamera();
		public void LockCameraOnElement(GameObject sceneObject) => Controller.LockCameraOnElement(sceneObject);
		public void UnlockCameraFromSceneElement() => Controller.UnlockCameraFromSceneElement();
		public CarController SpawnCar() => Controller.SpawnCar();

		/// <summary>
		/// Closes the current popup and menu first, so the tutorial starts with no UI covering the
		/// scene.
		/// </summary>
		public void StartTutorial(ETutorial tutorial)
		{
			Debug.Log("#Tutorial# Starting tutorial " + tutorial);
			_gameplaySystem.UiSystem.Popups.HideCurrentPopup();
			_gameplaySystem.UiSystem.HideCurrentMenu();
			Controller.StartTutorial(tutorial);
		}

		/// <summary>
		/// Completes all remaining steps, including saving and analytics, before the controller
		/// ends the flow.
		/// </summary>
		public void FinishTutorial(ETutorial tutorial)
		{
			Debug.Log("#Tutorial# Finishing tutorial " + tutorial);
			Complete(tutorial);
			Controller.FinishTutorial(tutorial);
		}

		public bool IsAnyTutorialRunning => Controller.IsPlayingAnyTutorial;
		
		/// <summary>
		/// Side effect: if game state shows the tutorial as already done, it is completed here. So
		/// this check can write PlayerPrefs, call the server and send analytics.
		/// </summary>
		public bool ShouldStartTutorial(ETutorial tutorial)
		{
			Debug.Log("#Tutorial# Checking if " + tutorial + " should start.");
			if (ShouldBeCompleted(tutorial) && !IsCompleted(tutorial)) {
				Complete(tutorial);
			}

			if (IsCompleted(tutorial)) {
				Debug.Log("#Tutorial# " + tutorial + " is already completed.");
				return false;
			}

			// Basic starts whenever it is incomplete. The upgrade and money van tutorials only
			// need earlier tutorials complete. Bakery and evolution also need no visible menu, no
			// visible popup, no running tutorial, and the market to allow the action. Unlisted ids
			// never start.
			switch (tutorial) {
				case ETutorial.Basic:
					return true;
				case ETutorial.UpgradeShop:
				case ETutorial.UpgradeParking:
				case ETutorial.UpgradeCheckout:
				case ETutorial.MoneyVans:
					return ArePreviousTutorialsCompleted(tutorial);
				case ETutorial.BuildBackery:
					if (!ArePreviousTutorialsCompleted(tutorial)) {
						return false;
					}

					if (_gameplaySystem.UiSystem.HasMenuVisible) {
						return false;
					}

					if (_gameplaySystem.UiSystem.HasPopupVisible) {
						return false;
					}

					if (Controller.IsPlayingAnyTutorial) {
						return false;
					}

					return _gameplaySystem.MarketSystem.CanBuildBakery;
				case ETutorial.Evolution:
					if (!ArePreviousTutorialsCompleted(tutorial)) {
						return false;
					}

					if (_gameplaySystem.UiSystem.HasMenuVisible) {
						return false;
					}

					if (_gameplaySystem.UiSystem.HasPopupVisible) {
						return false;
					}

					if (Controller.IsPlayingAnyTutorial) {
						return false;
					}

					return _gameplaySystem.MarketSystem.CanEvolveMarket;
				default:
					Debug.Log("#Tutorial# No condition definned for tutorial " + tutorial + " start. Avoiding start.");
					break;
			}

			return false;
		}

		/// <summary>
		/// Infers completion from market state, so a player who already did the action skips its
		/// tutorial. For example, FRUIT at level 2 completes UpgradeShop, and CHECKOUT2 or BAKERY
		/// above level 0 completes its tutorial. Basic, MoneyVans and Evolution never return true.
		/// </summary>
		public bool ShouldBeCompleted(ETutorial tutorial)
		{
			switch (tutorial) {
				case ETutorial.Basic: return false;
				case ETutorial.UpgradeShop: {
					if (_gameplaySystem.MarketSystem.FindModel("FRUIT").level > 1) {
						return true;
					}

					return false;
				}
				case ETutorial.UpgradeParking: {
					GeneratorModel genModel = _gameplaySystem.MarketSystem.FindModel("PARKING");
					// Parking counts as done once it has more than one employee or is past level
					// 1.
					if (genModel.TotalEmployees > 1) {
						return true;
					}

					if (genModel.level > 1) {
						return true;
					}

					return false;
				}
				case ETutorial.UpgradeCheckout: {
					if (_gameplaySystem.MarketSystem.FindModel("CHECKOUT2").level > 0) {
						return true;
					}

					return false;
				}
				case ETutorial.MoneyVans: {
					return false;
				}
				case ETutorial.BuildBackery: {
					if (_gameplaySystem.MarketSystem.FindModel("BAKERY").level > 0) {
						return true;
					}

					return false;
				}
				case ETutorial.Evolution: {
					var marketModel = _gameplaySystem.MarketSystem.GetModel();

					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// Does nothing while a menu or popup is visible. Bakery takes priority over evolution. The
		/// quantities popup appears only if neither tutorial starts, no tutorial is running, the
		/// popup system allows it, and money is at least 1e15.
		/// </summary>
		private void TryToStartMoneyRelatedTutorial()
		{
			if (_gameplaySystem.UiSystem.HasMenuVisible || _gameplaySystem.UiSystem.HasPopupVisible) {
				return;
			}

			// Read before any tutorial below starts, so it reflects the state at entry.
			bool canShowQuantitiesPopup = IsAnyTutorialRunning == false && _uiSystem.Popups.CanShowQuantitiesPopup;
			bool hasEnoughMoneyToShowPopup = _gameplaySystem.MarketSystem.GetMoney() >= 1000000000000000d;


			if (ShouldStartTutorial(ETutorial.BuildBackery)) {
				StartTutorial(ETutorial.BuildBackery);
			}
			else if (ShouldStartTutorial(ETutorial.Evolution)) {
				StartTutorial(ETutorial.Evolution);
			}
			else if (canShowQuantitiesPopup && hasEnoughMoneyToShowPopup) {
				_uiSystem.Popups.ShowQuantitiesPopup();
			}
		}

		/// <summary>
		/// Stops at the first match in settings order. Tutorials after that point skip the
		/// force-complete side effect of ShouldStartTutorial.
		/// </summary>
		public bool ShouldStartAnyTutorial()
		{
			ETutorial tutorial;

			for (int i = 0; i < _settings.Tutorials.Length; i++) {
				tutorial = _settings.Tutorials[i].Id;

				if (ShouldStartTutorial(tutorial))
				{
					UnityEngine.Debug.Log("#Tutorial# Tutorial " + tutorial + " should start.");
					return true;
				}
			}

			return false;
		}

		public bool AreAllStepsCompleted(ETutorial tutorialId)
		{
			return AreAllStepsCompleted(FindTutorial(tutorialId));
		}

		/// <summary>
		/// A null tutorial counts as incomplete. With Steps 3, the tutorial is complete once
		/// LastCompletedStep reaches 3 or more.
		/// </summary>
		public static bool AreAllStepsCompleted(Tutorial tutorial)
		{
			if (tutorial == null) {
				return false;
			}

			if (tutorial.LastCompletedStep >= tutorial.Steps) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Casts any int directly. A value with no defined tutorial finds null and returns false.
		/// </summary>
		public bool AreAllStepsCompleted(int tutorialId)
		{
			return AreAllStepsCompleted((ETutorial)tutorialId);
		}

		public bool IsCompleted(ETutorial tutorialId)
		{
			return IsCompleted(FindTutorial(tutorialId));
		}

		public void Complete(ETutorial tutorialId)
		{
			Tutorial tutorial = FindTutorial(tutorialId);

			if (tutorial == null) {
				Debug.LogError("#Tutorial# No tutorial with id " + tutorialId + " is defined. Ignoring 'Complete' operation.");
				return;
			}

			if (tutorial.IsCompleted) {
				return;
			}

			// Starts at the last completed step, which CompleteStep skips as already done. For
			// example, LastCompletedStep 2 of 5 completes steps 3, 4 and 5, and only step 5 is
			// saved to the server.
			for (int i = tutorial.LastCompletedStep; i <= tutorial.Steps; i++) {
				CompleteStep(tutorialId, i);
			}
		}

		public bool IsStepCompleted(ETutorial tutorialId, int step)
		{
			return IsStepCompleted(FindTutorial(tutorialId), step);
		}

		public bool IsStepCompleted(int tutorialId, int step)
		{
			return IsStepCompleted((ETutorial)tutorialId, step);
		}

		/// <summary>
		/// The tutorial id must be defined in settings. Progress is set to exactly this step, even
		/// if earlier steps were skipped. Reaching an already completed step does nothing, so
		/// repeated calls send no duplicate analytics.
		/// </summary>
		public void CompleteStep(ETutorial tutorialId, int step)
		{
			Tutorial tutorial = FindTutorial(tutorialId);

			
			
			if (IsStepCompleted(tutorial, step)) {
				return;
			}

			CompleteStepLocal(tutorial, step);
			bool isLastStep = IsLastStep(tutorial, step);

			// On the final step, the tutorial is marked complete and the finish analytic is sent
			// before the step and start analytics below.
			if (AreAllStepsCompleted(tutorialId)) {
				CompleteLocal(tutorial);
				SendTutorialFinishedAnalytic(tutorialId);
			}
			
			// Only the last step reaches the server, with the level set to the step number. Both
			// reply callbacks ignore the result.
			if (isLastStep) {
				Debug.Log("#Tutorial# Saving tutorial progress in server for step " + step + "/" + tutorial.Steps);

				var callProgressSet = _callFactory.Create<CallProgressSet>();
				callProgressSet.chapter = tutorial.ProgressId;
				callProgressSet.currentLevel = step;

				callProgressSet.Call(reply => { }, reply => {});
			}
			



			SendStepCompletedAnalytic(tutorial, step);
			SendTutorialStepCompletedAnalytic(tutorialId, step);

			// Step 1 also sends the start analytic, after that step's own events.
			if (step == 1) {
				SendTutorialStartedAnalytic(tutorialId);
			}
		}

		public int FindCheckpoint(ETutorial tutorialId)
		{
			return FindCheckpoint(FindTutorial(tutorialId));
		}

		/// <summary>
		/// Returns the last completed step, or 0 when none is completed.
		/// </summary>
		private static int FindCheckpoint(Tutorial tutorial)
		{
			return tutorial.LastCompletedStep;
		}

		/// <summary>
		/// Changes memory only. PlayerPrefs keeps whatever CompleteStepLocal last wrote.
		/// </summary>
		private static void CompleteLocal(Tutorial tutorial)
		{
			Debug.Log("#Tutorial# Completing tutorial " + tutorial.Id);
			tutorial.LastCompletedStep = tutorial.Steps;
		}

		/// <summary>
		/// Caps progress one below Steps, so the tutorial reads as incomplete while earlier steps
		/// are kept. With Steps 5, 7 becomes 4 and 2 stays 2.
		/// </summary>
		private static void UncompleteLocal(Tutorial tutorial)
		{
			Debug.Log("#Tutorial# Tutorial " + tutorial.Id + " as uncomplete.");
			tutorial.LastCompletedStep = Math.Min(tutorial.LastCompletedStep, tutorial.Steps - 1);
		}

		/// <summary>
		/// Overwrites rather than taking the maximum, so a lower step moves progress back.
		/// SyncWithServer relies on this.
		/// </summary>
		private static void CompleteStepLocal(Tutorial tutorial, int step)
		{
			tutorial.LastCompletedStep = step;
			PlayerPrefs.SetInt(tutorial.Id.ToString(), step);

			Debug.Log("#Tutorial# Completed step " + step + " of tutorial " + tutorial.Id);
		}

		private static bool IsCompleted(Tutorial tutorial)
		{
			return AreAllStepsCompleted(tutorial);
		}

		private static bool IsStepCompleted(Tutorial tutorial, int step)
		{
			return tutorial.LastCompletedStep >= step;
		}

		private static bool IsLastStep(Tutorial tutorial, int step)
		{
			return step == tutorial.Steps;
		}

		private ProgressDynamicModel FindTutorialProgressInstance(string id)
		{
			return _gameDynamicModel.GetProgressByTemplateId(id);
		}

		private int FindProgress(ETutorial tutorialId)
		{
			Tutorial tutorial = FindTutorial(tutorialId);
			return FindProgress(tutorial);
		}

		private int FindProgress(Tutorial tutorial)
		{
			return FindProgress(tutorial.ProgressId);
		}

		/// <summary>
		/// A missing server progress record reads as level 0.
		/// </summary>
		private int FindProgress(string progressId)
		{
			ProgressDynamicModel progress = FindTutorialProgressInstance(progressId);

			if (progress == null) {
				return 0;
			}

			return progress.currentLevel;
		}

		private Tutorial FindTutorial(ETutorial tutorialId)
		{
			Tutorial tutorial;

			for (int i = 0; i < _settings.Tutorials.Length; i++) {
				tutorial = _settings.Tutorials[i];

				if (tutorial.Id == tutorialId) {
					return tutorial;
				}
			}

			return null;
		}

		/// <summary>
		/// For a tutorial numbered n, every value from Basic+1 to n-1 must be complete. Basic
		/// itself is never required, and a value with no defined tutorial counts as incomplete.
		/// </summary>
		private bool ArePreviousTutorialsCompleted(ETutorial tutorial)
		{
			int number = (int)tutorial;
			ETutorial beforeTutorial;

			for (int i = (int)ETutorial.Basic + 1; i < number; i++) {
				beforeTutorial = (ETutorial)i;

				if (!IsCompleted(beforeTutorial)) {
					Debug.Log("#Tutorial# Tutorial " + beforeTutorial + " is not yet completed.");
					return false;
				}
			}

			return true;
		}

		private void SendStepCompletedAnalytic(Tutorial tutorial, int step)
		{
			// Packs tutorial and step into one number: tutorial value 2 at step 7 gives 2007.
			// Steps of 1000 or more would collide with the next tutorial's range.
			int number = ((int)tutorial.Id * 1000) + step;
			string[] categories = new string[] { "Tutorial" };
			var designEvent = new DesignEvent(number.ToString(), categories: categories);
			_analytics.SendEvent(designEvent);
		}

		private void SendTutorialStepCompletedAnalytic(ETutorial tutorial, int step)
		{
			string[] categories = new string[] { "Tutorial", tutorial.ToString(), "Steps" };
			// Formats the step with two digits, so step 3 is sent as "03".
			var designEvent = new DesignEvent(step.ToString("00"), categories: categories);
			_analytics.SendEvent(designEvent);
		}

		private void SendTutorialStartedAnalytic(ETutorial tutorial)
		{
			string[] categories = new string[] { "Tutorial", tutorial.ToString() };
			var designEvent = new DesignEvent("Start", categories: categories);
			_analytics.SendEvent(designEvent);
		}

		private void SendTutorialFinishedAnalytic(ETutorial tutorial)
		{
			string[] categories = new string[] { "Tutorial", tutorial.ToString() };
			var designEvent = new DesignEvent("Finish", categories: categories);
			_analytics.SendEvent(designEvent);
		}

		/// <summary>
		/// Reacts only when the spawning car matches the current state machine's Car variable, and
		/// ignores the event if that variable is missing. It then stores the spawned person in
		/// People, if that variable exists, before sending the event.
		/// </summary>
		public void OnPeopleSpawnedFromCar(PeopleSpawnedFromCarEvent eventData)
		{
			HutongGames.PlayMaker.FsmGameObject fsmCar = Controller.CurrentController.FsmVariables.GetFsmGameObject("Car");
			HutongGames.PlayMaker.FsmGameObject fsmPeople = Controller.CurrentController.FsmVariables.GetFsmGameObject("People");

			if (fsmCar == null || fsmCar.Value != eventData.Car.View.VisualObject) {
				return;
			}
			
			if (fsmPeople != null) {
				fsmPeople.Value = eventData.People.VisualObject;
			}
			
			Controller.SendEventToController(PeopleEventCategory + PeopleSpawnedFromCarEventName);
		}

		public void OnPeoplePayInCheckout(PeoplePayInCheckoutEvent eventData)
		{
			// Ignores payments by anyone other than the person the controller holds as People.
			if (Controller.GetSceneObjectReference("People") != eventData.People.VisualObject) {
				return;
			}

			Controller.SendEventToController(PeopleEventCategory + PeoplePayInCheckoutEventName);
		}

		public void OnMenuOpent(MenuOpentEvent eventData)
		{
			string menuName = eventData.Menu.name;
			Controller.SendEventToController(UiEventCategory + UiOpenEventCategory + menuName);
		}

		public void OnMenuClosed(MenuClosedEvent eventData)
		{
			string menuName = eventData.Menu.name;
			Controller.SendEventToController(UiEventCategory + UiCloseEventCategory + menuName);

			// A closed menu may have been the only thing blocking the bakery or evolution
			// tutorial, so the money check runs again.
			TryToStartMoneyRelatedTutorial();
		}

		public void OnProductUpgraded(ProductUpgradedEvent eventData)
		{
			string generatorId = eventData.Generator.GetId();
			int generatorLevel = eventData.Level;

			// Sends a generic event and a level-specific one, for example "Product/FRUIT/UPGRADED"
			// and then "Product/FRUIT/UPGRADED/3", so the state machine can wait for either.
			Controller.SendEventToController(ProductEventCategory + generatorId + "/" + ProductUpgradedEventName);
			Controller.SendEventToController(ProductEventCategory + generatorId + "/" + ProductUpgradedEventName + "/" + generatorLevel);
		}

		public void OnParkingUpgraded(ParkingUpgradedEvent eventData)
		{
			Controller.SendEventToController(ParkingEventCategory + ParkingUpgradedEventName);
		}

		public void OnParkingMarketingUpgraded(ParkingMarketingUpgradedEvent eventData)
		{
			Controller.SendEventToController(ParkingEventCategory + ParkingMarketingUpgradedEventName);
			// Same pair of events as product upgrades, with the marketing level appended in the
			// second.
			Controller.SendEventToController(ParkingEventCategory + ParkingMarketingUpgradedEventName + "/" + eventData.Level.ToString());
		}

		public void OnEmployeeHire(HireEmployeeEvent eventData)
		{
			Controller.SendEventToController(EmployeeEventCategory + EmployeeHiredEventName);
		}

		public void OnMoneyVanClaimed(MoneyVanClaimedEvent eventData)
		{
			Controller.SendEventToController(MoneyVanCategory + MoneyVanClaimedEventName);
		}

		public void OnMoneyAdded(MoneyAddedEvent eventData)
		{
			TryToStartMoneyRelatedTutorial();
		}

		public void OnShopBuild(ShopBuildEvent eventData)
		{
			Controller.SendEventToController(ShopEventCategory + ShopBuildEventName);
		}

		public void OnPeopleFinishesBuyingProduct(PeopleBuyProductFinishedEvent eventData)
		{
			Controller.SendEventToController(PeopleEventCategory + PeopleBuyProductFinishEventName);
		}

		public void OnPeopleStartsBuyingProduct(PeopleBuyProductStartedEvent eventData)
		{
			Controller.SendEventToController(PeopleEventCategory + PeopleBuyProductStartEventName);
		}

		public void OnPeopleCheckoutStarted(PeopleCheckoutStartedEvent obj)
		{
			Controller.SendEventToController(PeopleEventCategory + PeopleCheckoutStartEventName);
		}

		public void OnPeopleCheckoutFinished(PeopleCheckoutFinishedEvent obj)
		{
			Controller.SendEventToController(PeopleEventCategory + PeopleCheckoutFinishEventName);
		}
	}
}
