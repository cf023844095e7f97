/*
 * A task that finishes at once: starting it marks it complete without doing any work.
 */
using zaltanix.taskmanager;

namespace Zaltanix.Game.Scripts.Task
{
    public class TaskTestIronsourceIntegration : zaltanix.taskmanager.Task
    {
        protected override void DoStart()
        {
            Complete();
        }
    }
}
