using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.kernel {
    // restarts the game by running its restart tasks (a TaskManager over its children): they stop the kernel and
    // start its boot tasks again. It restarts by itself when the game comes back after being minimized (paused)
    // longer than KernelSettings.maxMinimizedDuration or out of focus longer than maxInactivityDuration,
    // unless the check is disabled.
    public class RestartManager : TaskManager {
        [Inject]
        private KernelSettings _kernelSettings;

        // disabled until TaskEnableInactivityCheck runs once the game is entered; a restart disables it again
        public bool isInactivityCheckDisabled { get; set; } = true;

        private float _minimizedSince = -1;
        private float _unfocusedSince = -1;

        public void Restart() {
            Debug.Log("RestartManager: restarting the game");
            isInactivityCheckDisabled = true;
            StartTasks();
        }

        private void OnApplicationPause(bool paused) {
            if(paused) {
                _minimizedSince = Time.realtimeSinceStartup;
            } else {
                CheckTimeAway(ref _minimizedSince, _kernelSettings.maxMinimizedDuration);
            }
        }

        private void OnApplicationFocus(bool focused) {
            if(!focused) {
                _unfocusedSince = Time.realtimeSinceStartup;
            } else {
                CheckTimeAway(ref _unfocusedSince, _kernelSettings.maxInactivityDuration);
            }
        }

        private void CheckTimeAway(ref float awaySince, float maxDuration) {
            float timeAway = awaySince < 0 ? 0 : Time.realtimeSinceStartup - awaySince;
            awaySince = -1;
            if(!isInactivityCheckDisabled && timeAway > maxDuration) {
                Restart();
            }
        }
    }
}
