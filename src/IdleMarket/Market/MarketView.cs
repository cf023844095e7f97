/*
 * A MonoBehaviour that owns the instantiated market-level prefab and the additively loaded
 * decorations scene, and answers position queries from the MarketVisualModel on that prefab. Init
 * stores the MarketModel. RefreshVisuals picks a prefab path from evolution and shops built, and
 * replaces the previous instance only when the level or path changes. RefreshDecorations is a
 * coroutine that swaps the decoration scene and rebinds camera bounds. Getters such as
 * GetExitTransform and GetMaxCashiers read _currentViewModel directly, so they need an earlier
 * RefreshVisuals that found a MarketVisualModel.
 */
using System;
using System.Collections;
using Zaltanix.IdleMarket.Evolution;
using static Zaltanix.IdleMarket.Cars.CarSystem;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zaltanix.IdleMarket.Market
{
	public class MarketView : MonoBehaviour
	{
		//This value is used to inform that the level is invalid. Usually reserved for
		//internal use only.
		private const int NO_LEVEL = -1;
		public Utils.MovableStatic CheckoutsContainer;

		[Zenject.Inject]
		private UISystem _uiSystem;
		
		[Zenject.Inject]
		private MarketGameStaticModel _marketGameStaticModel;

		private MarketModel _model;

		//Hold the level loaded. Used to hold information if a especific level was already loaded
		//and should not be loaded again.
		private int _lastLevelLoaded = NO_LEVEL;
		//Hold the path of the last level loaded. Used to ensure it is not loaded again
		private string _lastPrefabLoadedPath = string.Empty;
		//Hold the last prefab instantiated.
		private Transform lastPrefabInstantiated;
		//Hold the current model class loaded in the prefab instantiated.
		private MarketVisualModel _currentViewModel;

		[SerializeField] private Transform marketPosition;
		[SerializeField] private Transform parkingPosition;
		private EvolutionVisualsSetup _evolutionVisualSetup;
		private string _lastLoadedDecorations = "";

		/// <summary>
		/// Throws if no prefab with a MarketVisualModel has been loaded.
		/// </summary>
		public GameObject GeneralManager => _currentViewModel.generalManager.gameObject;

		public Visuals CarVisuals
		{
			get
			{
				// Returns default Visuals when the scene has no EvolutionVisualsSetup.
				if (EvolutionVisualSetup == null)
				{
					return default(Visuals);
				}

				return EvolutionVisualSetup.CarVisuals;
			}
		}

		public EvolutionVisualsSetup EvolutionVisualSetup
		{
			get
			{
				// Cached after the first successful find. A failed lookup logs and leaves the
				// cache null, so the next access searches again.
				if (_evolutionVisualSetup == null)
				{
					_evolutionVisualSetup = FindObjectOfType<EvolutionVisualsSetup>();
					
					if (_evolutionVisualSetup == null)
					{
						Debug.LogError("Missing EvolutionVisualSetup in the scene.");
					}
				}

				return _evolutionVisualSetup;
			}
		}

		public void Init(MarketModel model)
		{
			_model = model;
			// Clearing the cache makes the next access look up the scene's EvolutionVisualsSetup
			// again.
			_evolutionVisualSetup = null;
		}

		/**
		 * EXIT SHOP
		 */
		public Transform GetExitTransform()
		{
			return _currentViewModel.exit;
		}

		/**
		 * INIT PATH POSITION CUSTOMER
		 */

		public Vector3 GetRandomWaitingPosition()
		{
			if (_currentViewModel == null || _currentViewModel.waitZone == null)
			{
				// Without a loaded wait zone, the view's own position is the fallback.
				return transform.position;
			}

			BoxCollider waitZone = _currentViewModel.waitZone;
			Vector3 waitZonePosition = waitZone.transform.position - waitZone.center;

			// Random offset within half the box size on x and z. For example, size.x 4 gives a
			// range of −2 to 2. The y value is kept.
			waitZonePosition.x += UnityEngine.Random.Range(-waitZone.size.x / 2, waitZone.size.x / 2);
			waitZonePosition.z += UnityEngine.Random.Range(-waitZone.size.z / 2, waitZone.size.z / 2);

			return waitZonePosition;
		}
		
		public Vector3 GetRandomCheckoutWaitingPosition()
		{
			// Same sampling as the waiting zone, but with no null fallback. It needs a loaded
			// prefab with checkoutWaitZone set.
			Vector3 waitZonePosition = _currentViewModel.checkoutWaitZone.transform.position - _currentViewModel.checkoutWaitZone.center;

			waitZonePosition.x += UnityEngine.Random.Range(-_currentViewModel.checkoutWaitZone.size.x / 2, _currentViewModel.checkoutWaitZone.size.x / 2);
			waitZonePosition.z += UnityEngine.Random.Range(-_currentViewModel.checkoutWaitZone.size.z / 2, _currentViewModel.checkoutWaitZone.size.z / 2);

			return waitZonePosition;
		}

		/**
		 * Gets the Transform object for an especific market zone.
		 */
		public Transform GetTransformFor(string zone)
		{

			// PARKING comes from the serialized field, so it works before any prefab is loaded.
			if (zone == "PARKING")
			{
				return parkingPosition;
			}

			// An unknown zone, or one mapped to a null transform, falls through to null.
			if (_currentViewModel.zone2Transform.ContainsKey(zone) &&
				_currentViewModel.zone2Transform[zone] != null)
			{
				return _currentViewModel.zone2Transform[zone];
			}

			//no localizado en ningun punto de la scena
			return null;
		}

		/***
		 * 
		 * Retrieve the prefab path for the market visuals in a specific level.
		 */
		private string GetVisualPrefabPath(int evolution, int level)
		{
			// The prefix comes from the scene's EvolutionVisualsSetup. If the prefixed path is
			// empty, the unprefixed path for the same level is used.
			string path = ResourcesUtils.FindMarketPrefabPath(FindPrefabPrefix(evolution), level);

			if (string.IsNullOrEmpty(path))
			{
				path = ResourcesUtils.FindMarketPrefabPath(string.Empty, level);
			}

			return path;
		}

		/***
		 * Load a specific market visuals Prefab.
		 */
		private Transform LoadMarketVisualsPrefab(int evolution, int levelToLoad)
		{
			return ResourcesUtils.LoadPrefab<Transform>(GetVisualPrefabPath(evolution, levelToLoad));
		}

		public bool RefreshVisuals()
		{
			// Zero or negative shopsBuilded loads level 1. For example, 3 shops loads level 3.
			int levelToLoad = _model.shopsBuilded > 0 ? _model.shopsBuilded : 1;
			string prefabPath = GetVisualPrefabPath(_model.evolution, levelToLoad);

			bool wasAnyOtherMarketLoaded = _lastLevelLoaded != NO_LEVEL;
			bool isSameLevel = _lastLevelLoaded == levelToLoad;
			bool isSamePath = prefabPath == _lastPrefabLoadedPath;
			
			// Reloads when nothing is loaded yet, or when the level or path changed. A new
			// evolution with a different prefix at the same level changes the path and so reloads.
			// It returns true only when it reloads.
			if (!wasAnyOtherMarketLoaded || !isSameLevel || !isSamePath)
			{
				if(lastPrefabInstantiated != null)
				{
					// Destroy takes effect at the end of the frame, so deactivating first hides
					// the old instance for the rest of this frame.
					lastPrefabInstantiated.gameObject.SetActive(false);
					Destroy(lastPrefabInstantiated.gameObject);
				}
				
				//Just intantiate a new prefab only if the shop changed.
				Transform newPrefabInstantiated = ResourcesUtils.LoadPrefab<Transform>(prefabPath);

				lastPrefabInstantiated = GameObject.Instantiate(newPrefabInstantiated);

				lastPrefabInstantiated.transform.position = marketPosition.position;
				lastPrefabInstantiated.transform.rotation = marketPosition.rotation;

				_currentViewModel = lastPrefabInstantiated.GetComponent<MarketVisualModel>();

				// Recorded even when the MarketVisualModel is missing, so the same path is not
				// retried on later calls.
				_lastLevelLoaded = levelToLoad;
				_lastPrefabLoadedPath = prefabPath;

				if (_currentViewModel == null)
				{
					Debug.LogError("Invalid MarketVisualModel in market level " + _model.shopsBuilded);
				}
				else
				{
					_currentViewModel.Init();			
				}

				return true;
			}

			return false;
		}

		public int GetMaxCashiers()
		{
			return _currentViewModel.GetMaxCashiers();
		}
		
		internal Transform[] GetVIPGemsPathPoints()
		{
			return _currentViewModel.pointsVIPGems;
		}

		internal Transform[] GetVIPMoneyPathPoints()
		{
			return _currentViewModel.pointsVIPShops;
		}

		public IEnumerator RefreshDecorations(Action onCompleted)
		{
			if (!string.IsNullOrEmpty(_lastLoadedDecorations))
			{
				// The previous decorations scene is unloaded before the new one loads. The first
				// call has nothing to unload.
				yield return SceneManager.UnloadSceneAsync(_lastLoadedDecorations);
			}

			// The scene name comes from the static model's entry for the current evolution.
			_lastLoadedDecorations = _marketGameStaticModel.GetMarketEvolutionFor(_model.evolution).scene;

			yield return SceneManager.LoadSceneAsync(_lastLoadedDecorations, LoadSceneMode.Additive);
			
			//Just for house view HQ addition
			RenderSettings.ambientLight = new Color(0.85f, 0.85f, 0.85f);

			//camera bounds
			GameObject bound1 = GameObject.Find("cameraBound1");
			// The bounds are found by object name after the new scene has loaded.
			GameObject bound2 = GameObject.Find("cameraBound2");

			if (bound1 != null)
			{
				_uiSystem.WorldCameraMovement.priorityBound1 = bound1.transform;
			}
			else
			{
				// A missing bound is set to null so that a transform from the unloaded scene is
				// not kept.
				_uiSystem.WorldCameraMovement.priorityBound1 = null;
			}

			if (bound2 != null)
			{
				_uiSystem.WorldCameraMovement.priorityBound2 = bound2.transform;
			}
			else
			{
				_uiSystem.WorldCameraMovement.priorityBound2 = null;
			}

			// Called only after the unload, the load and the camera bound setup have finished.
			onCompleted?.Invoke();
		}

		public void ShowManagerInOffice()
		{
			// Throws if no prefab with a MarketVisualModel is loaded, unlike the manager
			// notification methods.
			_currentViewModel.generalManager.gameObject.SetActive(true);
		}

		public void HideManagerInOffice()
		{
			_currentViewModel.generalManager.gameObject.SetActive(false);
		}

		/**
		 *
		 * 			Internal Utils
		 *
		 */

		private string FindPrefabPrefix(int evolution)
		{
			// The evolution argument is not read. The prefix depends only on the scene's
			// EvolutionVisualsSetup.
			return EvolutionVisualSetup.PrefabPrefix;
		}

		public void ShowManagerNotification()
		{
			// No loaded view model returns silently. A view model without a notification logs an
			// error.
			if (_currentViewModel == null)
			{
				return;
			}

			if (_currentViewModel.managerNotification == null)
			{
				Debug.LogError("Current market view does not have a Manager Notification assigned. Notification operation ignored.");
				return;
			}

			_currentViewModel.managerNotification.Show();
		}

		public void HideManagerNotification()
		{
			// Same guards as ShowManagerNotification.
			if (_currentViewModel == null)
			{
				return;
			}

			if (_currentViewModel.managerNotification == null)
			{
				Debug.LogError("Current market view does not have a Manager Notification assigned. Notification operation ignored.");
				return;
			}

			_currentViewModel.managerNotification.Hide();
		}
	}
}
