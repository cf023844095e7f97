/*
 * Task that starts the Kernel's own tasks and then completes without waiting for them.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel {
    public class TaskStartKernel : Task {
        [Inject]
        private Kernel _kernel;

        protected override void DoStart() {
            _kernel.StartTasks();
            Complete();
        }
    }
}
