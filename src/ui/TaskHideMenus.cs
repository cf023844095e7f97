/*
 * A task that requests each named menu and hides it, either at once or with its animation. It
 * completes right after making the requests. A menu whose scene must still load is hidden later,
 * when its load callback fires.
 */
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
    public class TaskHideMenus : Task
    {
        public string[] menuNames; 
        public bool isInstantAction;
		
        [Inject] private MenuProvider _menuProvider;
		
        protected override void DoStart()
        {
            foreach(var menuName in menuNames)
            {
                // A menu that is not loaded yet is loaded first, only to be hidden.
                _menuProvider.GetMenu<BasicMenu>(menuName, OnMenuLoaded);
            }
			
            Complete();
        }

        private void OnMenuLoaded(BasicMenu menu)
        {
            if(isInstantAction)
            {
                menu.HideNow();
            }
            else
            {
                menu.Hide();
            }
        }
    }
}
