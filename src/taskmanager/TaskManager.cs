using UnityEngine;

namespace zaltanix.taskmanager {
    // runs its tasks one after another: the Task components on its GameObject and its children, in hierarchy
    // order, that no nearer TaskManager owns. A task starts when the one before it completes.
    public class TaskManager : MonoBehaviour {
        private Task[] _tasks = new Task[0];
        private int _currentTask = -1;
        private bool _running;

        // true once the last task has completed
        public bool bootCompleted { get; private set; }

        // starts again from the first task; the tasks that completed with dontRunAgain are skipped
        public void StartTasks() {
            StopTasks();

            Task[] found = GetComponentsInChildren<Task>();
            int count = 0;
            for(int i = 0; i < found.Length; i++) {
                if(found[i].GetComponentInParent<TaskManager>() == this) {
                    found[count++] = found[i];
                }
            }
            System.Array.Resize(ref found, count);

            _tasks = found;
            _currentTask = -1;
            _running = true;
            bootCompleted = false;
            StartNextTask();
        }

        // aborts the running task: its coroutines stop and its later Complete() is ignored
        public void StopTasks() {
            if(!_running) {
                return;
            }
            _running = false;
            Task task = _tasks[_currentTask];
            if(task != null) {
                task.Stop();
            }
        }

        internal void OnTaskCompleted(Task task) {
            if(!_running || _tasks[_currentTask] != task) {
                return;
            }
            StartNextTask();
        }

        private void StartNextTask() {
            while(++_currentTask < _tasks.Length) {
                Task task = _tasks[_currentTask];
                if(task != null && !task.skipped) {
                    Debug.Log(name + ": " + task.GetType().Name);
                    task.Run(this);
                    return;
                }
            }
            _running = false;
            bootCompleted = true;
        }
    }
}
