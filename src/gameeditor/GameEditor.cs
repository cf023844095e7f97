using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.gameeditor
{
	/// <summary>
	/// The in-game debug overlay. Menus register with it (GameEditorRegister); those shown in the
	/// menu bar get a button there. Pressing a bar button opens that menu (or closes it when it is
	/// the one open); a menu may push another one on top (PushMenu) and go back (PopMenu). The open
	/// menu is enabled, drawn every OnGUI and disabled when it leaves the top.
	/// </summary>
	public class GameEditor : MonoBehaviour
	{
		public static GameEditor instance { get; private set; }

		public GameEditorSettings settings;

		private readonly List<IGameEditorMenu> _menus = new List<IGameEditorMenu>();
		private readonly Stack<IGameEditorMenu> _openMenus = new Stack<IGameEditorMenu>();

		private IGameEditorMenu currentMenu
		{
			get { return _openMenus.Count > 0 ? _openMenus.Peek() : null; }
		}

		private void Awake()
		{
			instance = this;
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				settings.EnableMobileUI();
			}
			else
			{
				settings.EnableDesktopUI();
			}
		}

		private void OnDestroy()
		{
			CloseAll();
			if (instance == this)
			{
				instance = null;
			}
		}

		public void RegisterMenu(IGameEditorMenu menu)
		{
			IGameEditorMenu registered = FindMenu(menu.name);
			if (registered != null)
			{
				if (registered == menu)
				{
					return;
				}
				Debug.LogWarning("#GameEditor# a menu named " + menu.name + " is already registered");
				return;
			}
			_menus.Add(menu);
		}

		public void PushMenu(string menuName)
		{
			IGameEditorMenu menu = FindMenu(menuName);
			if (menu == null)
			{
				Debug.LogWarning("#GameEditor# no menu named " + menuName);
				return;
			}
			if (currentMenu != null)
			{
				currentMenu.Disable();
			}
			_openMenus.Push(menu);
			menu.Enable();
		}

		public void PopMenu()
		{
			if (_openMenus.Count == 0)
			{
				return;
			}
			_openMenus.Pop().Disable();
			if (currentMenu != null)
			{
				currentMenu.Enable();
			}
		}

		private void CloseAll()
		{
			while (_openMenus.Count > 0)
			{
				_openMenus.Pop().Disable();
			}
		}

		private IGameEditorMenu FindMenu(string menuName)
		{
			foreach (IGameEditorMenu menu in _menus)
			{
				if (menu.name == menuName)
				{
					return menu;
				}
			}
			return null;
		}

		private void OnGUI()
		{
			GUI.skin.button.fontSize = settings.fontSize;
			GUI.skin.label.fontSize = settings.fontSize;
			GUI.skin.box.fontSize = settings.fontSize;

			GUILayout.BeginHorizontal(GUILayout.Height(settings.menuBarHeight));
			foreach (IGameEditorMenu menu in _menus.ToArray())
			{
				if (menu.showInMenuBar && GUILayout.Button(menu.name, GUILayout.Width(settings.menuBarButtonWidth), GUILayout.Height(settings.menuBarHeight - settings.menuBarPadding)))
				{
					bool wasOpen = _openMenus.Contains(menu);
					CloseAll();
					if (!wasOpen)
					{
						PushMenu(menu.name);
					}
				}
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(settings.menuBarPadding);

			IGameEditorMenu openMenu = currentMenu;
			if (openMenu != null)
			{
				GUILayout.BeginVertical("box", GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight));
				openMenu.DrawEditor();
				GUILayout.EndVertical();
			}
		}

		private void OnDrawGizmos()
		{
			if (currentMenu != null)
			{
				currentMenu.DrawGizmos();
			}
		}
	}
}
