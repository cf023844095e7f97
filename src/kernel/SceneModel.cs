/*
 * Describes one scene entry in KernelSettings: the Unity scene name, a numeric id, how to load the
 * scene, and the name of the GameObject that holds its SceneController. loadProgress is written by
 * SceneLoad and is not serialized, so every deserialized copy starts at 0.
 */
using System;
using UnityEngine;

namespace zaltanix.kernel {
    [Serializable]
    public class SceneModel {
        public enum LOAD_TYPE {
            SYNC,
            ADDITIVE_SYNC,
            ASYNC,
            ADDITIVE_ASYNC
        }

        public string sceneName;
        public int id;
        public string sceneControllerName;

        public LOAD_TYPE loadType = LOAD_TYPE.ASYNC;

        [NonSerialized]
        public float loadProgress;

        /// <summary>
        /// Calls GameObject.Find on every read, so only an active object with that name is found.
        /// Logs an error and returns null when no such object exists. Also returns null when the
        /// object has no SceneController.
        /// </summary>
        public SceneController sceneController {
            get {
                GameObject go = GameObject.Find(sceneControllerName);
                if(go == null) {
                    Debug.LogError("Unable to find scene controller named " + sceneControllerName + " for scene model " + sceneName);
                    return null;
                }
                SceneController sceneController = go.GetComponent<SceneController>();
                return sceneController;
            }
        }

        public bool isAsync {
            get {
                return loadType == LOAD_TYPE.ASYNC || loadType == LOAD_TYPE.ADDITIVE_ASYNC;
            }
        }

        public bool isAdditive {
            get {
                return loadType == LOAD_TYPE.ADDITIVE_SYNC || loadType == LOAD_TYPE.ADDITIVE_ASYNC;
            }
        }
    }
}
