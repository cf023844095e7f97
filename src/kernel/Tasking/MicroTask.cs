/*
 * Wraps an action with an error handler and runs it synchronously once. Dispose at the end clears
 * both delegates.
 */
using System;

namespace Zaltanix.Kernel.Tasking {
	public class MicroTask : Promise {
		internal Action taskToRun = () => { };
		internal Action<object> taskOnError = (a) => { };

		internal MicroTask() { }
		public MicroTask(Action taskToRun, Action<object> taskOnError = null) {
			this.taskToRun = taskToRun;
			this.taskOnError = taskOnError;
		}

		public virtual Promise Then(Action thenAction) {
			// Then actions are added to taskToRun, so they run inside the same try block and are
			// skipped once an earlier step throws.
			taskToRun += thenAction;
			return this;
		}

		public virtual void Run() => SafeExecution();

		protected virtual void SafeExecution() {
			try {
				taskToRun();
			} catch (Exception e) {
				if (taskOnError != null) {
					taskOnError(e);
				}
			}
			Dispose();
		}

		protected virtual void Dispose() {
			taskToRun = null;
			taskOnError = null;
		}
	}
}
