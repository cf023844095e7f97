/*
 * Task that asks the RestartManager to restart and then completes straight away in the same call.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel {
    public class TaskRestart : Task {
        [Inject]
        private RestartManager _restartManager;

        protected override void DoStart() {
            _restartManager.Restart();
            Complete();
        }
    }
}
