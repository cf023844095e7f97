/*
 * Task that enters the scene whose id is initialSceneId in KernelSettings. It waits frame by frame
 * until no main scene change is in progress, both before asking the Kernel to enter the scene and
 * again before completing.
 */
using zaltanix.corebase;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.kernel {
    public class TaskEnterInitialScene : Task {
        [Inject]
        protected Kernel _kernel;

        protected override void DoStart() {
            StartCoroutine(WaitAndEnterScene());
        }

        System.Collections.IEnumerator WaitAndEnterScene() {
            int sceneId = _kernel.settings.initialSceneId;
            // Null when no scene has this id. The null is passed to EnterScene as it is.
            SceneModel scene = _kernel.settings.GetSceneById(sceneId);

            while(_kernel.changingMainScene) {
                yield return null;
            }

            _kernel.EnterScene(scene);

            while(_kernel.changingMainScene) {
                yield return null;
            }
            Complete();
        }
    }
}
