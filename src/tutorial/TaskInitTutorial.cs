/*
 * Runs a tutorial as a task. The task completes at once when the tutorial cannot be enabled;
 * otherwise it completes when the tutorial calls its finish callback.
 */
using zaltanix.taskmanager;

namespace zaltanix.tutorial
{
    public class TaskInitTutorial : Task
    {
        public TutorialController tutorial;

        protected override void DoStart()
        {
            if(!tutorial.CanBeEnabled())
            {
                Complete();
                
                return;
            }

            // Replaces any earlier finish callback, so only the task started last is completed
            // when the tutorial finishes.
            tutorial.finishCallback = () => Complete();

            // A tutorial that is already running is not enabled again; the task just waits for it
            // to finish.
            if(tutorial.isRunning)
            {
                return;
            }
            
            tutorial.Enable();
        }

        public void StopTutorial()
        {
            tutorial.ResetTutorial();
            tutorial.Disable();
        }
    }
}
