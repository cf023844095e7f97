/*
 * Task that turns the RestartManager's inactivity check back on by clearing its disabled flag,
 * then completes at once.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel {
    public class TaskEnableInactivityCheck : Task {
        [Inject]
        private RestartManager _restartManager;

        protected override void DoStart() {
            _restartManager.isInactivityCheckDisabled = false;
            Complete();
        }
    }
}
