/*
 * Serializable mapping from a menu name to the scene that contains that menu.
 */
using System;

namespace zaltanix.ui
{
	[Serializable]
	public class MenuModel
	{
		public string menuName;
		public string sceneName;
	}
}
