/*
 * Task that stops the injected web call engine and then completes at once.
 */
using zaltanix.taskmanager;
using zaltanix.coreserver.engine;
using Zenject;

namespace zaltanix.kernel {

    public class TaskStopWebCallEngine : Task {
        [Inject]
        private IWebCallEngine _webEngine;

        protected override void DoStart() {
            _webEngine.Stop();
            Complete();
        }
    }

}
