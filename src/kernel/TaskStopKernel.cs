/*
 * Task that calls ClearAll on the global message bus, then stops the Kernel's tasks, then
 * completes, in that order.
 */
using zaltanix.taskmanager;
using Zenject;
using Zaltanix.Kernel;

namespace zaltanix.kernel {
    public class TaskStopKernel : Task {
        [Inject]
        private Kernel _kernel;
        [Inject]
        private IMessageBusGlobalSubscriber _globalMessageBus;

        protected override void DoStart() {
            _globalMessageBus.ClearAll();
            _kernel.StopTasks();
            Complete();
        }
    }
}
