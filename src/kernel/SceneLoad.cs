/*
 * Loads the Unity scene that a SceneModel describes. The model's loadType picks single or additive
 * mode and synchronous or asynchronous loading. Progress is written to the model's loadProgress,
 * from 0 to 1, so other code can poll it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace zaltanix.kernel {
    public class SceneLoad : MonoBehaviour {
        /// <summary>
        /// In the sync cases progress jumps from 0 to 1 within this call. In the async cases the
        /// nested coroutine is yielded, so it runs to completion before progress is set to 1.
        /// </summary>
        public static IEnumerator LoadScene(SceneModel scene) {
            scene.loadProgress = 0;

            switch(scene.loadType) {
            case SceneModel.LOAD_TYPE.SYNC:
                LoadScene(scene, LoadSceneMode.Single);
                break;
            case SceneModel.LOAD_TYPE.ADDITIVE_SYNC:
                LoadScene(scene, LoadSceneMode.Additive);
                break;
            case SceneModel.LOAD_TYPE.ASYNC:
                yield return LoadSceneAsync(scene, LoadSceneMode.Single);
                break;
            case SceneModel.LOAD_TYPE.ADDITIVE_ASYNC:
                yield return LoadSceneAsync(scene, LoadSceneMode.Additive);
                break;
            }


            scene.loadProgress = 1;
        }

        public static void LoadScene(SceneModel scene, LoadSceneMode loadSceneMode) {
            SceneManager.LoadScene(scene.sceneName, loadSceneMode);
        }

        public static IEnumerator LoadSceneAsync(SceneModel scene, LoadSceneMode loadSceneMode) {
            string sceneName = scene.sceneName;
            AsyncOperation loadOp = SceneManager.LoadSceneAsync(sceneName, loadSceneMode);

            // Progress is read after each frame's yield, so it trails the operation by one frame.
            // LoadScene replaces the last value with 1.
            while(!loadOp.isDone) {
                yield return null;
                scene.loadProgress = loadOp.progress;
            }
        }
    }
}
