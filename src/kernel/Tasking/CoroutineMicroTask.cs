/*
 * Runs a task as a Unity coroutine on the given MonoBehaviour. The coroutine reports failure by
 * calling the callback it receives, and Then actions run after it ends only if no failure was
 * reported.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Zaltanix.Kernel.Tasking {
	public class CoroutineMicroTask : MicroTask {
		/// <summary>
		/// This field hides MicroTask.taskToRun, so it must be set through a CoroutineMicroTask
		/// reference.
		/// </summary>
		internal Func<Action<object>, IEnumerator> taskToRun;
		internal MonoBehaviour monob;
		private bool fail;

		private Action thenAction = () => { };

		internal CoroutineMicroTask(MonoBehaviour monob) {
			this.monob = monob;
			// This handler is registered first, so fail is set before any handler added later
			// runs.
			this.taskOnError = (e) => { this.fail = true; };
		}

		public CoroutineMicroTask(MonoBehaviour monob, Func<Action<object>, IEnumerator> taskToRun, Action<object> taskOnError = null) : this(monob) {
			this.taskToRun = taskToRun;
			this.taskOnError += taskOnError;
		}

		protected override void SafeExecution() {
			try {
				monob.StartCoroutine(startco());
			} catch (Exception e) {
				if (taskOnError != null) {
					taskOnError(e);
				}
			}
		}

		public override Promise Then(Action thenAction) {
			this.thenAction += thenAction;
			return this;
		}

		IEnumerator startco() {
			yield return monob.StartCoroutine(this.taskToRun(taskOnError));

			if(!fail)
				thenAction();

			this.Dispose();
		}

		protected override void Dispose() {
			base.Dispose();
			monob = null;
		}
	}
}
