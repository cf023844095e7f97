/*
 * Run starts a new thread for the task, its Then actions and its error handler, and returns at
 * once.
 */
using System;
using System.Threading;

namespace Zaltanix.Kernel.Tasking {
	public class AsyncMicroTask : MicroTask {
		internal AsyncMicroTask() {}
		public AsyncMicroTask(Action taskToRun, Action<object> taskOnError) : base(taskToRun, taskOnError) {}
		public override void Run() => new Thread(SafeExecution).Start();
	}
}
