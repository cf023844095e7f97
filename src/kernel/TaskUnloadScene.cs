/*
 * Task that unloads the named scene asynchronously when it is loaded, and completes once unloading
 * is done. If the scene is not loaded, it completes at once. After an unload it schedules a
 * garbage collection and an unload of unused assets at the end of the frame.
 */
using System;
using System.Collections;
using zaltanix.taskmanager;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace zaltanix.kernel {
    public class TaskUnloadScene : Task {
        public string sceneName;
        protected override void DoStart() {

            Scene scene = SceneManager.GetSceneByName(sceneName);

            if(scene.isLoaded) {
                StartCoroutine(UnloadAndWait(scene));
            } else {
                Complete();
            }
        }

        IEnumerator UnloadAndWait(Scene scene) {
            AsyncOperation loadOp = SceneManager.UnloadSceneAsync(scene);

            while(!loadOp.isDone) {
                yield return null;
            }

            // The coroutine is started by name, so this string must match the method name.
            // CleanMemory runs after Complete returns.
            StartCoroutine("CleanMemory");
            Complete();
        }

        // from: https://forum.unity3d.com/threads/scenemanager-unloadscene-not-freeing-memory.582503/#post-3876916
        private IEnumerator CleanMemory() {
            // Waits until the end of the frame, after the scene has finished unloading, before
            // collecting and releasing unused assets.
            yield return new WaitForEndOfFrame();
            GC.Collect();
            Resources.UnloadUnusedAssets();
        }
    }
}
