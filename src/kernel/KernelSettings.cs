/*
 * Holds the kernel's configuration as a ScriptableObject asset that is edited in the inspector:
 * the scene descriptors with the id of the first scene to enter, the name of the default loading
 * screen, two duration limits and a session-blocking flag. The scene lookups each scan the scenes
 * array from the start and return the first match. Several properties return fixed values instead
 * of serialized data.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using UnityEngine;


namespace zaltanix.kernel {
    [CreateAssetMenu(fileName = "KernelSettings", menuName = "Zaltanix/Kernel Settings")]
    public class KernelSettings : ScriptableObject {
        public enum LANGUAGE_CODE {
            DISABLED,
            ES,
            EN,
            DE,
            PT,
            RU,
            IT,
            FR,
            ZH,
            ZH_TW
        }

        public SceneModel[] scenes;
        public int initialSceneId;

        public string defaultLoadingScreenName;

        /// <summary>
        /// Always returns DISABLED, so code that reads it falls back to the device language.
        /// </summary>
        public LANGUAGE_CODE forcedLanguage {
            get {
                return LANGUAGE_CODE.DISABLED;
            }
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public int forceTimeElapsed {
            get {
                return 0;
            }
        }

        
        public float maxMinimizedDuration = 60.0f;

        public float maxInactivityDuration = 60.0f;

        /// <summary>
        /// Serialized so it can be set on the asset, but other code can only read it, through
        /// BlockCallOnInvalidSession.
        /// </summary>
        [SerializeField]
        private bool _blockCallOnInvalidSession = true;
        public bool BlockCallOnInvalidSession {
            get {
                return _blockCallOnInvalidSession;
            }
        }

        /// <summary>
        /// Returns null when no id matches. If scenes has never been assigned, reading
        /// scenes.Length throws.
        /// </summary>
        public SceneModel GetSceneById(int id) {
            SceneModel sceneModel;
            for(int i = 0; i<scenes.Length; i++) {
                sceneModel = scenes[i];
                if(sceneModel.id == id) {
                    return sceneModel;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses ==, so the name must match exactly, including case.
        /// </summary>
        public SceneModel GetSceneByName(string sceneName) {
            SceneModel sceneModel;
            for(int i = 0; i<scenes.Length; i++) {
                sceneModel = scenes[i];
                if(sceneModel.sceneName == sceneName) {
                    return sceneModel;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns 0 both when the first scene matches and when none does.
        /// </summary>
        public int GetSceneIndexById(int id) {
            for(int i = 0; i<scenes.Length; i++) {
                if(scenes[i].id == id) {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Asks DoozyUI for every UI element registered under defaultLoadingScreenName and returns
        /// the first one that has a LoadingScreen component. Returns null if the list is null or no
        /// element has that component.
        /// </summary>
        public LoadingScreen defaultLoadingScreen {
            get {
                List<DoozyUI.UIElement> list = DoozyUI.UIManager.GetUiElements(defaultLoadingScreenName);
                if(list != null) {
                    for(int i = 0; i<list.Count; i++) {
                        LoadingScreen loadingScreen = list[i].GetComponent<LoadingScreen>();
                        if(loadingScreen != null) {
                            return loadingScreen;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool autoStartTasks {
            get {
                return true;
            }
        }
    }
}
