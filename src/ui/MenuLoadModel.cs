/*
 * Tracks one requested menu while its scene loads: its name, its transform and the callbacks
 * waiting for it.
 */
using System;
using UnityEngine;

namespace zaltanix.ui
{
	public class MenuLoadModel
	{
		public string menuName;
		public Transform menu;
		public Action<DoozyUI.UIElement> uiElementLoadedCallback;
	}
}
