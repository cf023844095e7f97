/*
 * A task that asks UIManager to show each named element, either at once or animated, and then
 * completes immediately.
 */
using DoozyUI;
using zaltanix.taskmanager;
using UnityEngine;

namespace zaltanix.ui
{
    public class TaskShowUIElements : Task
    {
        public string[] elementNames; 
        public bool isInstantAction;

        protected override void DoStart()
        {
            foreach(var elementName in elementNames)
            {
                UIManager.ShowUiElement(elementName, isInstantAction);
            }

            Complete();
        }
    }
}
