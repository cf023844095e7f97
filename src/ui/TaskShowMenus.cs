/*
 * A task that requests each named menu and shows it. The first non-popup menu to arrive becomes
 * the main menu through the menu controller; other menus are shown directly. The task completes as
 * soon as the requests are made.
 */
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
    public class TaskShowMenus : Task
    {
        public string[] menuNames; 
        public bool isInstantAction;
		
        [Inject] private MenuProvider _menuProvider;
        [Inject] private MenuController _menuController;

        private bool _isMainMenuSet;
		
        protected override void DoStart()
        {
            // Reset on each start, so every run picks its own main menu.
            _isMainMenuSet = false;

            foreach(var menuName in menuNames)
            {
                _menuProvider.GetMenu<BasicMenu>(menuName, OnMenuLoaded);
            }
		
            Complete();
        }

        /// <summary>
        /// Arrival order can differ from the order in menuNames. Example: with ["HUD", "Shop"], if
        /// Shop is already present and HUD must load, Shop becomes the main menu and HUD is later
        /// shown as a plain menu.
        /// </summary>
        private void OnMenuLoaded(BasicMenu menu)
        {
            var popup = menu as PopupMenu;
			
            if(popup != null || _isMainMenuSet)
            {
                ShowMenu(menu);
            }
            else
            {
                _isMainMenuSet = true;
                ShowMainMenu(menu);
            }
        }

        private void ShowMenu(BasicMenu menu)
        {
            if(isInstantAction)
            {
                menu.ShowNow();
            }
            else
            {
                menu.Show();
            }
        }

        private void ShowMainMenu(BasicMenu menu)
        {
            if(isInstantAction)
            {
                _menuController.ShowMainMenuNow(menu, true);
            }
            else
            {
                _menuController.ShowMainMenu(menu, true);
            }
        }
    }
}
