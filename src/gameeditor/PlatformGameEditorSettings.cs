/*
 * Layout sizes for the in-game editor, stored as a ScriptableObject asset with one set for desktop
 * and one for mobile. EnableMobileUI or EnableDesktopUI picks the current set, and every
 * forwarding property reads from it. One of them must run before any property is read.
 * PlatformGameEditorSettings holds the serialized pixel values and works out the menu's top and
 * height from the bar and the screen.
 */
using System;
using UnityEngine;

namespace zaltanix.gameeditor {
	[CreateAssetMenu(fileName = "GameEditorSettings", menuName = "Zaltanix/Game Editor Settings")]
	public class GameEditorSettings : ScriptableObject {
		[SerializeField] private PlatformGameEditorSettings desktopUI;
		[SerializeField] private PlatformGameEditorSettings mobileUI;
		/// <summary>
		/// Has no SerializeField, so Unity does not save it; it stays null until one of the Enable
		/// methods runs.
		/// </summary>
		protected PlatformGameEditorSettings _currentPlatformSettings;

		public PlatformGameEditorSettings currentPlatformSettings { get { return _currentPlatformSettings; } }

		public int menuBarHeight { get { return _currentPlatformSettings.menuBarHeight; } }
		public int menuBarPadding { get { return _currentPlatformSettings.menuBarPadding; } }
		public int menuBarButtonWidth { get { return _currentPlatformSettings.menuBarButtonWidth; } }
		public int menuWidth { get { return _currentPlatformSettings.menuWidth; } }
		public int menuHeight { get { return _currentPlatformSettings.menuHeight; } }
		public int menuButtonW { get { return _currentPlatformSettings.menuButtonW; } }
		public int menuY { get { return _currentPlatformSettings.menuY; } }
		public int fontSize { get { return _currentPlatformSettings.fontSize; } }
		public int toggleSize { get { return _currentPlatformSettings.toggleSize; } }

		public void EnableMobileUI() {
			_currentPlatformSettings = mobileUI;
		}

		public void EnableDesktopUI() {
			_currentPlatformSettings = desktopUI;
		}
	}

	[Serializable]
	public class PlatformGameEditorSettings {
		[SerializeField] protected int _menuBarHeight = 40;
		[SerializeField] protected int _menuBarPadding = 5;
		[SerializeField] protected int _menuBarButtonWidth = 100;
		[SerializeField] protected int _menuWidth = 250;
		[SerializeField] protected int _menuButtonW = 100;
		[SerializeField] protected int _fontSize = 15;
		[SerializeField] protected int _toggleSize = 10;

		public int menuBarHeight { get { return _menuBarHeight; } }
		public int menuBarPadding { get { return _menuBarPadding; } }
		public int menuBarButtonWidth { get { return _menuBarButtonWidth; } }
		public int menuWidth { get { return _menuWidth; } }
		/// <summary>
		/// Fills the screen below the bar, minus one padding at the bottom. With the defaults on a
		/// 1080-pixel screen: 1080 − 45 − 5 = 1030.
		/// </summary>
		public int menuHeight { get { return Screen.height - menuY - _menuBarPadding; } }
		public int menuButtonW { get { return _menuButtonW; } }
		/// <summary>
		/// The menu starts below the bar and one padding: 40 + 5 = 45 with the defaults.
		/// </summary>
		public int menuY { get { return _menuBarHeight + _menuBarPadding; } }
		public int fontSize { get { return _fontSize; } }
		public int toggleSize { get { return _toggleSize; } }
	}
}
