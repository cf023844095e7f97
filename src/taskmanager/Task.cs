using UnityEngine;

namespace zaltanix.taskmanager {
    // one step of a TaskManager: DoStart does the work and calls Complete() when it is done (at once, or
    // later from a callback or a coroutine), which starts the next task of the manager
    public class Task : MonoBehaviour {
        // set it in DoStart: once the task has completed, a later StartTasks of its manager skips it
        protected bool dontRunAgain = false;

        private TaskManager _taskManager;
        private bool _running;
        private bool _completed;

        internal bool skipped {
            get {
                return _completed && dontRunAgain;
            }
        }

        internal void Run(TaskManager taskManager) {
            _taskManager = taskManager;
            _running = true;
            _completed = false;
            DoStart();
        }

        // a stopped task's coroutines end, and its later Complete() is ignored
        internal void Stop() {
            if(_running) {
                _running = false;
                StopAllCoroutines();
            }
        }

        protected virtual void DoStart() {
        }

        public virtual void Complete() {
            if(!_running) {
                return;
            }
            _running = false;
            _completed = true;
            _taskManager.OnTaskCompleted(this);
        }
    }
}
