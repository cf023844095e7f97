/*
 * A task that asks UIManager to hide each named element, either at once or animated, and then
 * completes immediately.
 */
using DoozyUI;
using zaltanix.taskmanager;
using UnityEngine;

namespace zaltanix.ui
{
    public class TaskHideUIElements : Task
    {
        public string[] elementNames; 
        public bool isInstantAction;
		
        protected override void DoStart()
        {
            foreach(var elementName in elementNames)
            {
                UIManager.HideUiElement(elementName, isInstantAction, true);
            }
			
            Complete();
        }
    }
}
