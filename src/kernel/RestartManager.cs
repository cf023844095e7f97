using zaltanix.corebase;
using zaltanix.taskmanager;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace zaltanix.kernel {
    // restarts the game by running its restart tasks (a TaskManager over its children): they stop the kernel and
    // start its boot tasks again. When the game comes back after being minimized (paused) longer than
    // KernelSettings.maxMinimizedDuration, or out of focus longer than maxInactivityDuration, it restarts by itself;
    // back sooner, it runs its return tasks (refresh the session). Neither happens while the check is disabled.
    // A SyncErrorEvent (the local data disagrees with the server's) restarts it too.
    public class RestartManager : TaskManager {
        public TaskManager returnTasks;

        [Inject]
        private KernelSettings _kernelSettings;

        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;

        [Inject]
        private DiContainer _container;

        // disabled until TaskEnableInactivityCheck runs once the game is entered; a restart disables it again
        public bool isInactivityCheckDisabled { get; set; } = true;

        private bool _paused;
        private bool _unfocused;
        private bool _minimized;
        private float _awaySince = -1;

        [Inject]
        private void OnInject() {
            ListenForSyncErrors();
        }

        public void Restart() {
            Debug.Log("RestartManager: restarting the game");
            isInactivityCheckDisabled = true;
            StartTasks();
            // the restart tasks clear the bus (TaskStopKernel): as a scene reload would, the root container injects and
            // initializes its objects again, so what they subscribe at injection or in Initialize listens again
            _container.InjectGameObject(transform.root.gameObject);
            foreach(IInitializable initializable in _container.ResolveAll<IInitializable>()) {
                initializable.Initialize();
            }
        }

        private void ListenForSyncErrors() {
            _messageBus.UnSubscribeFromGlobalBus<SyncErrorEvent>(OnSyncError);
            _messageBus.SubscribeToGlobalBus<SyncErrorEvent>(OnSyncError);
        }

        private void OnSyncError(IMessageBusEvent message) {
            Restart();
        }

        private void OnApplicationPause(bool paused) {
            _paused = paused;
            _minimized |= paused;
            OnAwayChanged();
        }

        private void OnApplicationFocus(bool focused) {
            _unfocused = !focused;
            OnAwayChanged();
        }

        private void OnAwayChanged() {
            if(_paused || _unfocused) {
                if(_awaySince < 0) {
                    _awaySince = Time.realtimeSinceStartup;
                }
                return;
            }
            if(_awaySince < 0) {
                return;
            }

            float timeAway = Time.realtimeSinceStartup - _awaySince;
            float maxDuration = _minimized ? _kernelSettings.maxMinimizedDuration : _kernelSettings.maxInactivityDuration;
            _awaySince = -1;
            _minimized = false;

            if(isInactivityCheckDisabled) {
                return;
            }
            if(timeAway > maxDuration) {
                Restart();
            } else if(returnTasks != null) {
                returnTasks.StartTasks();
            }
        }
    }
}
