/*
 * Task that looks up a scene by sceneName when that is set, and otherwise by sceneId. It asks the
 * Kernel to enter the scene and completes at once, without waiting for the change to finish.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel {
    public class TaskEnterScene : Task {
        public int sceneId;
        public string sceneName;

        [Inject]
        protected Kernel _kernel;

        protected override void DoStart() {

            SceneModel scene = null;

            if(!string.IsNullOrEmpty(sceneName)) {
                scene = _kernel.settings.GetSceneByName(sceneName);
            } else {
                scene = _kernel.settings.GetSceneById(sceneId);
            }

            _kernel.EnterScene(scene);
            Complete();
        }
    }
}
