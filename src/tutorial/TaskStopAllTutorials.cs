/*
 * Finds every active TaskInitTutorial in the loaded scenes, stops its tutorial, then completes at
 * once.
 */
using zaltanix.taskmanager;
using UnityEngine;

namespace zaltanix.tutorial
{
    public class TaskStopAllTutorials : Task
    {
        protected override void DoStart()
        {
            var tutorials = FindObjectsOfType<TaskInitTutorial>();

            if(tutorials != null)
            {
                foreach(var taskInitTutorial in tutorials)
                {
                    taskInitTutorial.StopTutorial();
                }
            }

            Complete();
        }
    }
}
