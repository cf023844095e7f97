/*
 * Describes an editor menu with a name, a menu-bar flag, enable and disable hooks, and separate
 * editor and gizmo drawing.
 */
using UnityEngine;

namespace  zaltanix.gameeditor{
	public interface IGameEditorMenu
	{
		string name{get;}
		bool showInMenuBar{get;}
		
		void Enable();
		void Disable();
		void DrawEditor();
		void DrawGizmos();
	}
}
