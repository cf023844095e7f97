/*
 * Runs a scene's enter or exit TaskManager. Every entry point first stops both managers, so the
 * enter and exit tasks are not left running together. The Wait variants are coroutines that yield
 * each frame until the manager they started reports bootCompleted. A null manager is skipped, and
 * the coroutine then ends at once.
 */
using System.Collections;
using zaltanix.taskmanager;
using DoozyUI;
using UnityEngine;


namespace zaltanix.kernel {
    // handles the enter and exit tasks for a scene
    public class SceneController : MonoBehaviour {
        public TaskManager enterTasks; // scene enter tasks
        public TaskManager exitTasks; // scene exit tasks

        public void Enter() {
            StopTasks();
            if(enterTasks != null) {
                enterTasks.StartTasks();
            }
        }

        /// <summary>
        /// Must be started with StartCoroutine or yielded from another coroutine. If enterTasks
        /// never reaches bootCompleted, the loop never ends.
        /// </summary>
        public IEnumerator EnterAndWait() {
            StopTasks();
            if(enterTasks != null) {
                enterTasks.StartTasks();

                while(!enterTasks.bootCompleted) {
                    yield return null;
                }
            }
        }
        public void Exit() {
            StopTasks();
            if(exitTasks != null) {
                exitTasks.StartTasks();
            }
        }

        public IEnumerator ExitAndWait() {
            StopTasks();
            if(exitTasks != null) {
                exitTasks.StartTasks();

                while(!exitTasks.bootCompleted) {
                    yield return null;
                }
            }
        }

        public void StopTasks() {
            if(enterTasks != null) {
                enterTasks.StopTasks();
            }
            if(exitTasks != null) {
                exitTasks.StopTasks();
            }
        }
    }
}
