using System.Collections;
using zaltanix.corebase;
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Kernel.Event;
using Zaltanix.Messaging;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace zaltanix.kernel {
    // the game's kernel: runs its boot tasks (a TaskManager over its children) when it starts, and moves the game
    // between the scenes of its KernelSettings
    public partial class Kernel : TaskManager {
        [Inject]
        public KernelSettings settings { get; private set; }

        [Inject]
        private IMessageBus _messageBus;

        // true from EnterScene until the new scene has been entered
        public bool changingMainScene { get; private set; }

        // the scene entered last
        public SceneModel currentScene { get; private set; }

        private bool _loadingScreenShown;
        private LoadingScreen _loadingScreen;
        private Coroutine _enterScene;

        private void Start() {
            if(settings.autoStartTasks) {
                StartTasks();
            }
        }

        // the next EnterScene finds its loading screen already on view and does not show it again
        public void MarksLoadingScreenAsShown() {
            _loadingScreenShown = true;
        }

        // leaves the current scene (ExitSceneEvent, then its SceneController's exit tasks), loads the scene unless it is loaded already,
        // and enters it (its SceneController's enter tasks), under a loading screen: the given one, else the
        // default of the settings. A call made during a scene change takes the change over.
        public void EnterScene(SceneModel scene, LoadingScreen loadingScreen = null) {
            if(_enterScene != null) {
                StopCoroutine(_enterScene);
            }
            changingMainScene = true;
            _enterScene = StartCoroutine(DoEnterScene(scene, loadingScreen));
        }

        private IEnumerator DoEnterScene(SceneModel scene, LoadingScreen loadingScreen) {
            if(loadingScreen == null) {
                loadingScreen = settings.defaultLoadingScreen;
            }
            if(loadingScreen != null) {
                if(!_loadingScreenShown) {
                    loadingScreen.gameObject.SetActive(true);
                    loadingScreen.OnInAnimationStart();
                }
                _loadingScreen = loadingScreen;
            }
            _loadingScreenShown = false;

            if(currentScene != null && IsLoaded(currentScene)) {
                _messageBus.Notify(new ExitSceneEvent());
                SceneController exitingController = currentScene.sceneController;
                if(exitingController != null) {
                    yield return exitingController.ExitAndWait();
                }
            }

            if(IsLoaded(scene)) {
                scene.loadProgress = 1;
            } else {
                yield return SceneLoad.LoadScene(scene);
            }
            currentScene = scene;
            Debug.Log("Kernel: entering scene " + scene.sceneName);

            SceneController enteringController = scene.sceneController;
            if(enteringController != null) {
                yield return enteringController.EnterAndWait();
            }

            if(_loadingScreen != null) {
                _loadingScreen.gameObject.SetActive(false);
            }
            _loadingScreen = null;
            _enterScene = null;
            Debug.Log("Kernel: scene " + scene.sceneName + " entered");
            changingMainScene = false;
        }

        private static bool IsLoaded(SceneModel scene) {
            return SceneManager.GetSceneByName(scene.sceneName).isLoaded;
        }
    }
}
