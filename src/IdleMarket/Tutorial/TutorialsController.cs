/*
 * Runs one PlayMaker tutorial state machine at a time, picked from a serialized table that pairs
 * tutorials with FSMs, and gives those machines helpers for the dialog, UI and world pointers, a
 * fading black cover, the camera and pausing gameplay. Starting a tutorial activates its FSM
 * object, injects Zenject dependencies into every state action, then fills named FSM GameObject
 * variables with scene objects found through the market, money van and parking systems. Start
 * hides every visual, subscribes to the dialog's events and deactivates every listed FSM. Dialog
 * events are forwarded to whichever callbacks the latest ShowDialog call stored.
 */
using System;
using BehaviorDesigner.Runtime;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.Kernel;
using DG.Tweening;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.Tutorial
{
	public class TutorialsController : MonoBehaviour
	{

		[SerializeField] private CameraMovementController _worldCamera;
		[SerializeField] private Image _blackCover;
		[SerializeField] private Canvas _tutorialCanvas;
		[SerializeField] private TutorialDialog _floatingDialog;
		[SerializeField] private TutorialPointer _pointer;
		[SerializeField] private TutorialWorldPointer _worldPointer;
		/// <summary>
		/// FindController returns the first entry whose Tutorial matches, so a later entry for the
		/// same tutorial is never used.
		/// </summary>
		[SerializeField] private TutorialsController.Setting[] _settings;

		/// <summary>
		/// True only while a current FSM is set and its component is active and enabled;
		/// FinishTutorial clears CurrentController, so this turns false after any finish.
		/// </summary>
		public bool IsPlayingAnyTutorial
		{
			get
			{
				if (CurrentController == null) return false;
				return CurrentController.isActiveAndEnabled;
			}
		}

		/// <summary>
		/// Zenject calls this before use; StartTutorial needs Container for injecting FSM actions
		/// and the reference setters need GameplaySystem.
		/// </summary>
		[Inject]
		public void InjectDependencies(DiContainer container, IMessageBusGlobalSubscriber messageBus, GameplaySystem gameplaySystem)
		{
			MessageBus = messageBus;
			Container = container;
			GameplaySystem = gameplaySystem;
		}

		public PlayMakerFSM CurrentController { get; private set; }
		public ETutorial CurrentTutorial { get; private set; }
		public GameplaySystem GameplaySystem { get; private set; }
		
		private IMessageBusGlobalSubscriber MessageBus { get; set; }
		private DiContainer Container { get; set; }
		
		public void SubscribeToEvents()
		{
			// Removing first keeps a repeated call from adding the same listeners twice, which
			// would fire each callback twice per dialog event.
			if (_isSubscribedToEvents) UnSubscribeToEvents();

			_floatingDialog.OnClose.AddListener(OnDialogClosedEvent);
			_floatingDialog.OnLineDismissed.AddListener(OnDialogContinueEvent);
			_floatingDialog.OnLineFinishedDisplaying.AddListener(OnDialogLineFinishedDisplayingEvent);
			_isSubscribedToEvents = true;
		}

		public void UnSubscribeToEvents()
		{
			if (_isSubscribedToEvents == false) return;

			_floatingDialog.OnClose.RemoveListener(OnDialogClosedEvent);
			_floatingDialog.OnLineDismissed.RemoveListener(OnDialogContinueEvent);
			_floatingDialog.OnLineFinishedDisplaying.RemoveListener(OnDialogLineFinishedDisplayingEvent);
			_isSubscribedToEvents = false;
		}

		/// <summary>
		/// Hold the callbacks from the latest ShowDialog call; each call replaces them, with null
		/// when an argument is omitted.
		/// </summary>
		protected System.Action OnDialogLineFinishedDisplaying;
		protected System.Action OnDialogLineDismissed;
		protected System.Action OnDialogClosed;
		private bool _isSubscribedToEvents;
		/// <summary>
		/// Kept so ShowUiPointer can kill a pending hide before its one-second delay deactivates a
		/// pointer that was just shown again.
		/// </summary>
		private Sequence _hideUiPointerSequence;

		protected void Start()
		{
			_pointer.Initialize();
			_tutorialCanvas.gameObject.SetActive(false);
			HideDialog();
			// A zero duration hides the cover without a visible fade and then deactivates it.
			HideBlackCover(0);
			HideWorldPointer();
			HideUiPointer();
			SubscribeToEvents();
			// Every listed FSM starts inactive, so IsPlaying is false for all tutorials until
			// StartTutorial activates one.
			foreach (var setting in _settings)
				setting.Controller.gameObject.SetActive(false);
		}

		public void StartTutorial(ETutorial tutorial)
		{
			// Only one tutorial runs at a time: the current one is finished first, even when it is
			// the same tutorial being restarted.
			if (CurrentController != null) FinishTutorial(CurrentTutorial);
			if (IsPlaying(tutorial))
			{
				Debug.LogWarning("#Tutorial# Tutorial " + tutorial + " is already playing. Finishing it first.");
				FinishTutorial(tutorial);
			}

			Debug.Log("#Tutorial# Starting controller of the tutorial " + tutorial);
			
			var controller = FindController(tutorial);
			
			// The previous tutorial has already been finished here, so a missing entry leaves
			// nothing playing.
			if (controller == null)
			{
				Debug.LogError("#Tutorial# No controller defined for tutorial " + tutorial + " in " + name);
				return;
			}

			CurrentController = controller;
			CurrentTutorial = tutorial;

			_tutorialCanvas.gameObject.SetActive(true);
			
			//if the states in the fsm are not using the [Inject], it just wont work
			controller.gameObject.SetActive(true);
			// Every action of every state is injected, not only the active state, so states
			// entered later also get their [Inject] members.
			foreach (var fsmState in controller.Fsm.States)
			{
				foreach (var action in fsmState.Actions)
				{
					Container.Inject(action);
				}
			}
			
			SetVariables(CurrentController);

			Debug.Log("#Tutorial# Tutorial controller for " + tutorial + " started successfully.");
		}
		
		/// <summary>
		/// Returns null when no tutorial runs or the FSM has no GameObject variable of that name;
		/// otherwise the variable's value, which may itself be null.
		/// </summary>
		public GameObject GetSceneObjectReference(string name)
		{
			if (CurrentController == null) return null;
			
			FsmGameObject fsmGameObject = CurrentController.FsmVariables.GetFsmGameObject(name);
			if (fsmGameObject == null)
			{
				return null;
			}

			return fsmGameObject.Value;
		}

		/// <summary>
		/// Fills variables such as "MEAT_SHOP", "CHECKOUT", "MONEY_VAN", "PARKING_SHOP",
		/// "PARKING_DISPLAYER" and "GENERAL_MANAGER"; a variable the FSM lacks is skipped, so each
		/// FSM declares only what it needs.
		/// </summary>
		private void SetVariables(PlayMakerFSM controller)
		{
			SetShopReference(controller, "FRUIT");
			SetShopReference(controller, "BACKERY");
			SetShopReference(controller, "MEAT");
			SetShopReference(controller, "FISH");
			SetShopReference(controller, "CLOTHING");
			SetShopReference(controller, "FRAGANCE");
			SetShopReference(controller, "ELECTRONICS");
			// Looks up the market controller named "CHECKOUT1" and stores its visual under the
			// variable "CHECKOUT", without the index.
			SetCheckoutReference(controller, 1);
			SetMoneyVanReference(0);
			SetParkingReference(controller);
			SetParkingUsageDisplayerReference(controller);
			SetManagerReference();
		}

		private void SetMoneyVanReference(int index)
		{
			var moneyVan = GameplaySystem.MoneyVanSystem.FindView(index);
			if (moneyVan == null) return;
			
			SetSceneObjectReference(CurrentController, "MONEY_VAN", moneyVan.VisualElement);
		}
		
		private void SetCheckoutReference(PlayMakerFSM controller, int index)
		{
			var checkout = GameplaySystem.MarketSystem.FindController("CHECKOUT"+index);
			if (checkout == null) return;
			
			SetSceneObjectReference(controller, "CHECKOUT", checkout.View.VisualElement);
		}

		private void SetShopReference(PlayMakerFSM controller, string name)
		{
			// An unbuilt shop is skipped, leaving that FSM variable unchanged.
			if (GameplaySystem.MarketSystem.IsShopBuilt(name) == false) return;

			var shop = GameplaySystem.MarketSystem.FindController(name);
			if (shop == null) return;
			if (shop.View == null) return;

			SetShopObjectReference(controller, name, shop.View.VisualElement);
		}

		private void SetParkingReference(PlayMakerFSM controller)
		{
			// No built or null check here, so the parking controller and its view must exist
			// whenever a tutorial starts.
			var parking = GameplaySystem.MarketSystem.FindController("PARKING");
			SetShopObjectReference(controller, "PARKING", parking.View.VisualElement);
		}

		private void SetParkingUsageDisplayerReference(PlayMakerFSM controller)
		{
			// The as cast gives null unless the "PARKING" controller is a ParkingController; the
			// same precondition holds.
			var parking = GameplaySystem.MarketSystem.FindController("PARKING") as ParkingController;
			SetSceneObjectReference(controller, "PARKING_DISPLAYER", parking.UsageDisplayer.gameObject);
		}
		

		private void SetShopObjectReference(PlayMakerFSM controller, string name, GameObject reference)
		{
			// For example "PARKING" becomes the variable name "PARKING_SHOP".
			var referenceName = name + "_SHOP";
			SetSceneObjectReference(controller, referenceName, reference);
		}

		private void SetManagerReference()
		{
			var market = GameplaySystem.MarketSystem.View;
			SetSceneObjectReference(CurrentController, "GENERAL_MANAGER", market.GeneralManager);
		}

		/// <summary>
		/// A null controller, empty name, null reference or absent variable all return silently;
		/// only a successful assignment is logged.
		/// </summary>
		private void SetSceneObjectReference(PlayMakerFSM controller, string name, GameObject reference)
		{
			if (controller == null) return;
			if (string.IsNullOrEmpty(name)) return;
			if (reference == null) return;

			FsmGameObject fsmGameObject = controller.FsmVariables.GetFsmGameObject(name);
			if (fsmGameObject == null)
			{
				return;
			}

			fsmGameObject.Value = reference;
			Debug.Log("#Tutorial# Set playmaker scene object variable " + name + " to " + reference.name);
		}

		/// <summary>
		/// Hides the canvas and clears CurrentController and CurrentTutorial even when the given
		/// tutorial is not the current one; a tutorial with no entry returns before changing
		/// anything.
		/// </summary>
		public void FinishTutorial(ETutorial tutorial)
		{
			Debug.Log("#Tutorial# Finishing controller of tutorial " + tutorial);

			var controller = FindController(tutorial);

			if (controller == null)
			{
				Debug.LogError("#Tutorial# No controller defined for tutorial " + tutorial + " in " + name);
				return;
			}

			_tutorialCanvas.gameObject.SetActive(false);
			
			controller.gameObject.SetActive(false);
			Debug.Log("#Tutorial# Tutorial controller for " + tutorial + " finished successfully.");
			CurrentController = null;
			CurrentTutorial = ETutorial.None;
		}

		public bool IsPlaying(ETutorial tutorial)
		{
			var controller = FindController(tutorial);
			if (controller == null) return false;
			// activeInHierarchy is false if the FSM object or any parent is inactive.
			return controller.gameObject.activeInHierarchy;
		}

		#region VISUAL FEEDBACK METHODS

		public void ShowBlackCover(float duration = 1f, Action onFinished = null)
		{
			_blackCover.gameObject.SetActive(true);
			// The cover is activated before fading in; onFinished runs when the fade completes.
			_blackCover.DOFade(1, duration).OnComplete(() => onFinished?.Invoke());
		}

		public void HideBlackCover(float duration = 1f, Action onFinished = null)
		{
			// Deactivation waits for the fade out to complete, so the cover stays visible while
			// fading.
			_blackCover.DOFade(0, duration).OnComplete(() =>
			{
				_blackCover.gameObject.SetActive(false);
				onFinished?.Invoke();
			});
		}

		/// <summary>
		/// onLineDispatched becomes the callback for a dismissed line; both callbacks replace those
		/// of any earlier call.
		/// </summary>
		public void ShowDialog(string messageKey, string sheet, TutorialDialog.Face face = TutorialDialog.Face.Normal, Action onLineDispatched = null, Action onLineFinishedDisplaying = null)
		{
			OnDialogLineDismissed = onLineDispatched;
			OnDialogLineFinishedDisplaying = onLineFinishedDisplaying;
			_floatingDialog.Show(messageKey, sheet, face);
		}

		public void HideDialog(Action onFinished = null)
		{
			_floatingDialog.Hide(onFinished);
		}

		public void ShowPointer(Vector2 position)
		{
			_pointer.ShowPointerAt(position);
		}

		public void ShowUiPointer(GameObject element, Vector2 offset)
		{
			// Kills any pending hide so its delayed deactivation cannot switch off the pointer
			// shown below.
			_hideUiPointerSequence?.Kill();
			_pointer.gameObject.SetActive(true);
			_pointer.ShowPointerOver(element, offset);
		}

		public void HideUiPointer()
		{
			// Starts the pointer's hide at once, then after a one-second interval deactivates its
			// object; the sequence carries the id "UI".
			_hideUiPointerSequence = DOTween.Sequence().SetId("UI").AppendCallback(() =>
			{
				_pointer.Hide();
			}).AppendInterval(1).AppendCallback(()=>
			{
				_pointer.gameObject.SetActive(false);
			});
		}

		public void ShowWorldPointer(Vector3 worldPoint, Action onFinished = null)
		{
			_worldPointer.gameObject.SetActive(true);
			_worldPointer.Show(worldPoint, onFinished);
		}

		public void HideWorldPointer(Action onFinished = null)
		{
			// The object is deactivated only after the world pointer's own hide finishes, then
			// onFinished runs.
			_worldPointer.Hide(() =>
			{
				_worldPointer.gameObject.SetActive(false);
				onFinished?.Invoke();
			});
		}

		public void PauseSystems()
		{
			GameplaySystem.Pause();
		}

		public void ResumeSystems()
		{
			GameplaySystem.Resume();
		}

		public void MoveCamera(Vector3 focusPoint, float duration, Action onFinish = null)
		{
			_worldCamera.FocusOnWorldPointAnimated(focusPoint, duration, onFinish);
		}

		public bool IsCameraLocked => _worldCamera.IsLocked;

		public void LockCamera()
		{
			_worldCamera.Lock();
		}
		
		public void UnlockCamera()
		{
			_worldCamera.Unlock();
		}

		public void LockCameraOnElement(GameObject sceneObject)
		{
			_worldCamera.LockOnElement(sceneObject);
		}

		/// <summary>
		/// Calls the same Unlock as UnlockCamera.
		/// </summary>
		public void UnlockCameraFromSceneElement()
		{
			_worldCamera.Unlock();
		}
		
		public Cars.CarController SpawnCar()
		{
			return  GameplaySystem.MarketSystem.CreateNormalCarWithPeople(1);
		}

		#endregion


		/// <summary>
		/// Linear search over the table; null when no entry matches.
		/// </summary>
		private PlayMakerFSM FindController(ETutorial tutorial)
		{
			foreach (var setting in _settings)
				if (setting.Tutorial == tutorial)
					return setting.Controller;

			return null;
		}

		public void SendEventToController(string eventName)
		{
			// Events sent while no tutorial runs are dropped.
			if (CurrentController == null) return;

			CurrentController.SendEvent(eventName);
		}

		/// <summary>
		/// These forward dialog events to the stored callbacks; a null callback makes the event a
		/// no-op.
		/// </summary>
		private void OnDialogClosedEvent()
		{
			OnDialogClosed?.Invoke();
		}

		private void OnDialogLineFinishedDisplayingEvent()
		{
			OnDialogLineFinishedDisplaying?.Invoke();
		}

		private void OnDialogContinueEvent()
		{
			OnDialogLineDismissed?.Invoke();
		}

		/// <summary>
		/// One table row pairing a tutorial with its FSM, serializable so it can be edited in the
		/// inspector.
		/// </summary>
		[System.Serializable]
		public struct Setting
		{
			public ETutorial Tutorial;
			public PlayMakerFSM Controller;
		}
	}
}
