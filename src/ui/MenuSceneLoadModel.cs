/*
 * Holds the state of one additive scene load: the scene name, its AsyncOperation and the menus
 * requested from it. Each menu name appears at most once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.ui
{
	public class MenuSceneLoadModel
	{
		public string sceneName;
		public AsyncOperation asyncOperation;

		public List<MenuLoadModel> menusToShow = new List<MenuLoadModel>(); 
		
		/// <summary>
		/// The callback is added to the one entry for this name, so repeated requests share it.
		/// Example: two GetUIElement calls for "Shop" during one load give one entry whose delegate
		/// calls both callbacks. Adding a null callback leaves the delegate unchanged.
		/// </summary>
		public MenuLoadModel AddMenuToShow(string menuName, Action<DoozyUI.UIElement> uiElementLoadedCallback)
		{
			MenuLoadModel model = AddMenuToShow(menuName);
			model.uiElementLoadedCallback += uiElementLoadedCallback;

			return model;
		}
		
		private MenuLoadModel AddMenuToShow(string menuName)
		{
			MenuLoadModel model = null;

			for(var i = 0; i < menusToShow.Count; ++i)
			{
				var loadModel = menusToShow[i];

				if(loadModel.menuName == menuName)
				{
					model = loadModel;
					break;
				}
			}

			if(model == null)
			{
				model = new MenuLoadModel();
				model.menuName = menuName;
				menusToShow.Add(model);
			}

			return model;
		}

		/// <summary>
		/// Linear search by name; returns null when the menu was not requested from this scene.
		/// </summary>
		public MenuLoadModel GetMenuToShow(string menuName)
		{
			MenuLoadModel model = null;

			for(var i = 0; i < menusToShow.Count; ++i)
			{
				var loadModel = menusToShow[i];

				if(loadModel.menuName == menuName)
				{
					model = loadModel;
					break;
				}
			}

			return model;
			
		}
	}
}
