/*
 * Loads UI menus on demand from scenes loaded additively and hands them to callers. A request for
 * a menu already known to UIManager is answered at once. Otherwise the settings give the scene
 * that holds the menu, and the request is stored in that scene's load model, so several requests
 * share one load. One coroutine polls the loads each frame. When a scene is done, it moves every
 * top-level child of the scene's canvas under uiContainer, unloads the scene and then runs the
 * stored callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace zaltanix.ui
{
	public class MenuProvider : MonoBehaviour
	{
		private const string LOAD_MENU_PREFIX = "M_";
		public Transform uiContainer;
		
		/// <summary>
		/// Indices of finished loads found in one Refresh pass; they are removed only after the
		/// scan, so the scan's indices stay valid.
		/// </summary>
		private readonly List<int> _elementsToRemove = new List<int>();
		private readonly List<MenuSceneLoadModel> _loadingScenes = new List<MenuSceneLoadModel>();
		/// <summary>
		/// Every canvas child moved under uiContainer, whether it was requested or not; UnloadAll
		/// destroys these.
		/// </summary>
		private readonly List<RectTransform> _loadedMenus = new List<RectTransform>();
		/// <summary>
		/// Finished loads whose callbacks run only after all removals, so _loadingScenes is already
		/// up to date when the callbacks run.
		/// </summary>
		private readonly List<MenuSceneLoadModel> _scenesLoadedThisFrame = new List<MenuSceneLoadModel>();

		[Inject] private UISettings _settings;
		[Inject] private MenuController _menuController;

		/// <summary>
		/// Returns the first element UIManager has under this name, or null when none is
		/// registered.
		/// </summary>
		public UIElement GetUIElementNow(string menuName)
		{
			var menus = UIManager.GetUiElements(menuName);

			if(menus != null && menus.Count > 0)
				return menus[0];

			return null;
		}
		
		public Transform GetUITransformNow(string menuName)
		{
			return GetMenuNow<Transform>(menuName);
		}

		public T GetMenuNow<T>(string menuName) where T : Component
		{
			var element = GetUIElementNow(menuName);

			if(element != null)
				return element.GetComponent<T>();

			return default(T);
		}
		
		/// <summary>
		/// When the menu is already present, the callback runs synchronously. Otherwise it runs a
		/// frame or more later, when Refresh sees the scene loaded, and it receives the T component
		/// of the menu's root.
		/// </summary>
		public void GetMenu<T>(string menuName, Action<T> menuLoadedCallback = null) where T : Component
		{
			var menu = GetMenuNow<T>(menuName);

			if(menu != null)
			{
				menuLoadedCallback?.Invoke(menu);

				return;
			}

			LoadMenu(menuName, sceneModel => sceneModel.AddMenuToShow(menuName, receivedMenu => menuLoadedCallback?.Invoke(receivedMenu.GetComponent<T>())));
		}
		
		public void GetUIElement(string menuName, Action<UIElement> uiElementLoadedCallback = null)
		{
			var element = GetUIElementNow(menuName);

			if(element != null)
			{
				uiElementLoadedCallback?.Invoke(element);

				return;
			}

			LoadMenu(menuName, sceneModel => sceneModel.AddMenuToShow(menuName, uiElementLoadedCallback));
		}
		
		public void GetUITransform(string menuName, Action<Transform> uiTransformLoadedCallback = null)
		{
			GetMenu(menuName, uiTransformLoadedCallback);
		}

		public bool IsMenuLoaded(string menuName)
		{
			var menus = UIManager.GetUiElements(menuName);

			return menus != null && menus.Count > 0;
		}

		/// <summary>
		/// Returns true only while the menu's scene is still in the loading list and this menu was
		/// requested from it; a menu already loaded or never requested gives false.
		/// </summary>
		public bool IsMenuLoading(string menuName)
		{
			MenuModel menuModel = _settings.GetMenuByName(menuName);

			MenuSceneLoadModel sceneModel = GetSceneModel(menuModel.sceneName);

			if(sceneModel != null && sceneModel.GetMenuToShow(menuModel.menuName) != null)
				return true;

			return false;
		}
		
		public void UnloadAll()
		{
			for(var i = 0; i < _loadedMenus.Count; ++i)
			{
				Destroy(_loadedMenus[i].gameObject);
			}

			Clear();
		}

		/// <summary>
		/// Stopping the coroutines and dropping the scene models means any callback still waiting
		/// on a load is not called.
		/// </summary>
		public void Clear()
		{
			StopAllCoroutines();
			_loadedMenus.Clear();
			_loadingScenes.Clear();
			_scenesLoadedThisFrame.Clear();
		}
		
		private void LoadMenu(string menuName, Action<MenuSceneLoadModel> addMenuToShowCallback)
		{
			MenuModel menuModel = _settings.GetMenuByName(menuName);

			LoadMenu(menuModel, addMenuToShowCallback);
		}
		
		/// <summary>
		/// A request for a scene that is already loading joins that scene's model instead of
		/// starting a second load. Refresh starts only when the list goes from empty to one entry,
		/// and it keeps running until the list is empty again. Example: menus from scenes A, A and
		/// B requested in one frame give two scene loads and one coroutine.
		/// </summary>
		private void LoadMenu(MenuModel menuModel, Action<MenuSceneLoadModel> addMenuToShowCallback)
		{
			MenuSceneLoadModel sceneModel = GetSceneModel(menuModel.sceneName);
			
			if(sceneModel != null)
			{
				addMenuToShowCallback(sceneModel);
				
				return;
			}
			
			AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(menuModel.sceneName, LoadSceneMode.Additive);
			
			sceneModel = new MenuSceneLoadModel();
			// The callback registers the menu before the model is added to the list.
			addMenuToShowCallback(sceneModel);
			
			sceneModel.sceneName = menuModel.sceneName;
			sceneModel.asyncOperation = asyncOperation;
			
			_loadingScenes.Add(sceneModel);
			
			if(_loadingScenes.Count == 1)
			{
				StartCoroutine(Refresh());
			}
		}
		
		private MenuSceneLoadModel GetSceneModel(string sceneName)
		{
			for(var i = 0; i < _loadingScenes.Count; i++)
			{
				MenuSceneLoadModel loadModel = _loadingScenes[i];
				
				if(loadModel.sceneName == sceneName)
				{
					return loadModel;
				}
			}

			return null;
		}
		
		private IEnumerator Refresh()
		{
			do
			{
				// Each pass first waits one frame, so no load is checked in the frame it was
				// started.
				yield return null;

				for(var i = 0; i < _loadingScenes.Count; i++)
				{
					MenuSceneLoadModel sceneModel = _loadingScenes[i];

					if(sceneModel.asyncOperation.isDone)
					{
						MoveUIElements(sceneModel);

						_elementsToRemove.Add(i);
					}
				}

				// Removing from the highest recorded index down keeps the lower indices in place
				// while items are removed.
				for(var i = _elementsToRemove.Count - 1; i >= 0; i--)
				{
					int index = _elementsToRemove[i];

					var sceneModel = _loadingScenes[index];
					_scenesLoadedThisFrame.Add(sceneModel);
					_loadingScenes.RemoveAt(index);
				}

				_elementsToRemove.Clear();

				for(var i = 0; i < _scenesLoadedThisFrame.Count; i++)
				{
					var sceneModel = _scenesLoadedThisFrame[i];
					
					for(var j = 0; j < sceneModel.menusToShow.Count; j++)
					{
						var menuModel = sceneModel.menusToShow[j];

						if(menuModel.uiElementLoadedCallback != null)
						{
							menuModel.uiElementLoadedCallback(menuModel.menu.GetComponent<UIElement>());
						}
					}
				}
				
				_scenesLoadedThisFrame.Clear();
				
			}while(_loadingScenes.Count > 0);
		}

		private void MoveUIElements(MenuSceneLoadModel sceneModel)
		{
			// The first requested menu is found by GameObject name, and its parent is taken as the
			// canvas of the loaded scene.
			MenuLoadModel firstMenuModel = sceneModel.menusToShow[0];
			
			var sceneCanvas = GameObject.Find(firstMenuModel.menuName).transform.parent;
			var uiManager = sceneCanvas.GetComponentInChildren<UIManager>();

			// The menu scene's own UIManager, if one exists, is destroyed rather than kept.
			if(uiManager != null)
			{
				DestroyObject(uiManager.gameObject);
			}

			// The children are copied to a list first, because reparenting them while iterating
			// the canvas would change the set being walked.
			var children = new List<RectTransform>(sceneCanvas.childCount);
			
			foreach(RectTransform child in sceneCanvas)
			{
				children.Add(child);
			}

			for(var i = 0; i < children.Count; i++)
			{
				RectTransform child = children[i];
				// A child whose name matches a request is recorded, so Refresh can pass it to that
				// request's callbacks. Children that match no request are moved as well.
				firstMenuModel = sceneModel.GetMenuToShow(child.name);
				if(firstMenuModel != null)
				{
					firstMenuModel.menu = child;
				}
				_loadedMenus.Add(child);

				// SetParent keeps the world placement, which changes the offsets under the new
				// parent. So the offsets are saved, the child is moved with scale reset to one and
				// position reset to zero, and the saved offsets are then restored.
				Vector2 currentOffsetMin = child.offsetMin;
				Vector2 currentOffsetMax = child.offsetMax;

				child.SetParent(uiContainer);
				child.localScale = Vector3.one;
				child.localPosition = Vector3.zero;

				child.offsetMin = currentOffsetMin;
				child.offsetMax = currentOffsetMax;
			}

			// The scene is unloaded after its children have been moved out from under its canvas.
			SceneManager.UnloadScene(sceneModel.sceneName);
		}

		public void OnGameEvent(string gameEvent)
		{
			if(gameEvent.StartsWith(LOAD_MENU_PREFIX))
			{
				// The name is the text between the first and second underscores: "M_Shop" gives
				// "Shop", and "M_Shop_Big" also gives "Shop".
				var menuName = gameEvent.Split('_')[1];

				// A popup shows itself; any other menu is handed to the menu controller as the
				// main menu.
				GetMenu<BasicMenu>(menuName, menu =>
				{
					var popupMenu = menu as PopupMenu;

					if(popupMenu != null)
					{
						popupMenu.Show();
					}
					else
					{
						_menuController.ShowMainMenu(menu, true);
					}
				});
			}

			if(gameEvent == "Unload")
			{
				UnloadAll();
			}
		}
	}
}
