using Zenject;

namespace zaltanix.ui
{
	/// <summary>
	/// Binds the menu stack of the scene that holds it: the MenuController that shows the main menu
	/// and the popups, and the MenuProvider that loads the menus named in UISettings.
	/// </summary>
	public class DIMenusInstaller : MonoInstaller
	{
		public MenuController menuController;
		public MenuProvider menuProvider;

		public override void InstallBindings()
		{
			Container.Bind<MenuController>().FromInstance(menuController);
			Container.Bind<MenuProvider>().FromInstance(menuProvider);
		}
	}
}
