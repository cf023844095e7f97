/*
 * Builds micro tasks through one helper that installs the error handler and the body. The helper
 * picks which field holds the body by the task's runtime type.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Zaltanix.Kernel.Tasking {
	public class MicroTaskFactory {
		public static MicroTask CreateMicroTask(Action taskToRun, Action<object> taskOnError = null) {
			return PopulateTask(new MicroTask(), taskToRun, taskOnError);
		}

		public static AsyncMicroTask CreateAsyncMicroTask(Action taskToRun, Action<object> taskOnError = null) {
			return (AsyncMicroTask)PopulateTask(new AsyncMicroTask(), taskToRun, taskOnError);
		}

		public static CoroutineMicroTask CreateCoroutineMicroTask(MonoBehaviour monob, Func<Action<object>, IEnumerator> taskToRun, Action<object> taskOnError = null) {
			return (CoroutineMicroTask)PopulateTask(new CoroutineMicroTask(monob), taskToRun, taskOnError);
		}

		private static MicroTask PopulateTask(MicroTask task, Delegate taskToRun, Action<object> taskOnError) {
			if (taskOnError == null) {
				// Without a handler, DefaultErrorAction throws from inside the catch in
				// SafeExecution. For plain and async tasks, the failure then escapes Run, or the
				// worker thread, and Dispose is skipped.
				taskOnError += DefaultErrorAction;
			}
			// The handler is appended, not assigned, so the task's own handler still runs first;
			// that handler is a no-op or the coroutine's fail flag.
			task.taskOnError += taskOnError;

			CoroutineMicroTask cmt = (task as CoroutineMicroTask);
			if (cmt != null) {
				cmt.taskToRun = (Func<Action<object>, IEnumerator>)taskToRun;
			} else {
				task.taskToRun = (Action)taskToRun;
			}

			return task;
		}

		private static void DefaultErrorAction(object e) { throw new Exception("task failed"); }
	}
}
