// The start's API, shared by Program (one method per input line) and the tests: Boot, Wait, Tap, Screen, Quit, and
// Background, Swipe and Pinch (StartFeatures.cs).
//
// How the Kernel outlives the splash scene, and how a restart boots again without a second Kernel:
// - Boot loads the first scene of KernelSettings, "Splash" (build index 0, also the initial scene). Its builder
//   (Scenes/SplashScene.cs) makes the kernel root when no Kernel exists yet: the GameObject "Kernel" with the root
//   SceneContext (ContractNames "Kernel": KernelInstaller and the other root installers), the Kernel with its
//   boot tasks as children and the RestartManager with its restart tasks. The builder marks that root
//   DontDestroyOnLoad, so it stays when TaskShowWelcomeBackMenu unloads build index 0 and when a Single load
//   replaces the scenes; so does the root container. Each scene's objects get a SceneContext of their own whose
//   ParentContractNames is "Kernel": they resolve the core bindings from the root container.
// - Kernel.EnterScene does not load a scene that is loaded already: at the first boot TaskEnterInitialScene finds the
//   splash scene there and runs its enter tasks.
// - RestartManager.Restart runs its restart tasks: TaskStopKernel (clears the bus, stops the boot tasks) and
//   TaskStartKernel (runs the boot tasks again; those that completed with dontRunAgain, like TaskInitLocale, are
//   skipped); RestartManager then injects and initializes the root container's objects again, so what they subscribed
//   to the cleared bus listens again. TaskEnterInitialScene then enters the splash scene again: the Kernel runs the
//   game scene's exit tasks and loads the splash scene in Single mode, which unloads the game scene. The splash
//   builder finds the Kernel and builds only the scene's own objects, so there is never a second Kernel.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using zaltanix.kernel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zaltanix.IdleMarket.UI;

namespace Host {
    public static partial class Start {
        // the game server stand-in, started by Boot and stopped by Quit (Start.Server.cs)
        static partial void StartGameServer();
        static partial void StopGameServer();

        // a fresh game: resets the engine (objects, scenes, time; PlayerPrefs read again from its folder, which
        // persistentDataPath sets when given), starts the game server, registers the scene builders and loads the
        // first scene; its Kernel starts the boot tasks on the first frame, which Boot runs
        public static void Boot(string persistentDataPath = null) {
            if(persistentDataPath != null) {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistentDataPath);
            }
            Engine.Reset();
            StartGameServer();

            KernelSettings settings = Resources.Load<KernelSettings>("KernelSettings");
            Dictionary<string, Action> builders = Scenes.Builders();
            foreach(SceneModel scene in settings.scenes) {
                Action builder;
                if(!builders.TryGetValue(scene.sceneName, out builder)) {
                    throw new InvalidOperationException("No builder for the scene \"" + scene.sceneName + "\" of KernelSettings");
                }
                Engine.RegisterScene(scene.sceneName, builder);
                builders.Remove(scene.sceneName);
            }
            foreach(KeyValuePair<string, Action> other in builders) {
                Engine.RegisterScene(other.Key, other.Value);
            }

            SceneManager.LoadScene(settings.scenes[0].sceneName);
            Engine.RunFrame(0);
        }

        // runs that much game time
        public static void Wait(float seconds) {
            Engine.RunFor(seconds);
        }

        // clicks the active object of that name that takes a click: its Button if interactable, else its
        // pointer-click handler, else, on an object with a collider, its OnMouseDown. An object under a CanvasGroup
        // that is transparent (alpha 0) or not interactable takes none, nor a control that an active popup background
        // covers, nor one the game's input filter refuses.
        // Else it presses the GUI button of that label. False when nothing takes the click. An exception of the
        // game's click handler is logged, as Unity's event system does, and the click counts as taken.
        public static bool Tap(string name) {
            foreach(Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>()) {
                if(transform.name == name && TapObject(transform.gameObject)) {
                    return true;
                }
            }
            bool tapped = false;
            TapGui(name, ref tapped);
            return tapped;
        }

        // what the screen shows, as a player sees it: under each active root object, by path, every visible object
        // that shows a text or takes a tap; then what the immediate-mode GUI drew
        public static string Screen() {
            StringBuilder screen = new StringBuilder();
            screen.Append("== screen at ").Append(Time.time.ToString("0.##", CultureInfo.InvariantCulture)).Append("s, scenes:");
            for(int i = 0; i < SceneManager.sceneCount; i++) {
                screen.Append(" [").Append(SceneManager.GetSceneAt(i).name).Append(']');
            }
            screen.Append('\n');
            foreach(Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>()) {
                if(transform.parent == null && Visible(transform)) {
                    StringBuilder lines = new StringBuilder();
                    string shows = Describe(transform.gameObject);
                    if(shows.Length > 0) {
                        lines.Append(' ').Append(shows).Append('\n');
                    }
                    foreach(Transform child in transform) {
                        DescribeTree(child, child.name, lines);
                    }
                    if(lines.Length > 0) {
                        screen.Append(transform.name).Append('\n').Append(lines);
                    }
                }
            }
            DescribeGui(screen);
            DescribeViewAndSound(screen);
            return screen.ToString();
        }

        public static void Quit() {
            Application.Quit();
            StopGameServer();
        }

        // the immediate-mode GUI (the game editor's OnGUI menus): presses the button of that label if the last frame
        // drew it; adds what the last frame drew to the screen (Start.Gui.cs)
        static partial void TapGui(string label, ref bool tapped);
        static partial void DescribeGui(StringBuilder screen);

        // where the world camera looks and what sounds play (StartFeatures.cs)
        static partial void DescribeViewAndSound(StringBuilder screen);

        // the input filter of the game (a tutorial may hold the input): clears allowed when it refuses the object
        // (StartFeatures.cs)
        static partial void FilterTap(GameObject target, ref bool allowed);

        private static bool TapObject(GameObject target) {
            bool allowed = true;
            for(Transform transform = target.transform; transform != null && allowed; transform = transform.parent) {
                CanvasGroup group = transform.GetComponent<CanvasGroup>();
                if(group != null && group.enabled) {
                    allowed = group.alpha > 0 && group.interactable;
                    if(group.ignoreParentGroups) {
                        break;
                    }
                }
            }
            // as Unity's event system: an active popup background that blocks raycasts covers the controls (the HUD,
            // the menus) outside its popups
            foreach(PopupsSystem popups in UnityEngine.Object.FindObjectsOfType<PopupsSystem>()) {
                CanvasGroup background = (CanvasGroup)typeof(PopupsSystem).GetField("_background", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(popups);
                if(target.transform is RectTransform && background.gameObject.activeInHierarchy && background.blocksRaycasts
                        && target.GetComponentInParent<PopupsSystem>() != popups) {
                    allowed = false;
                }
            }
            FilterTap(target, ref allowed);
            if(!allowed) {
                return false;
            }

            Button button = target.GetComponent<Button>();
            IPointerClickHandler clickHandler = target.GetComponent<IPointerClickHandler>();
            bool takesMouseDown = TakesMouseDown(target);
            if(button != null ? !button.interactable : clickHandler == null && !takesMouseDown) {
                return false;
            }
            try {
                if(button != null) {
                    button.onClick.Invoke();
                } else if(clickHandler != null) {
                    clickHandler.OnPointerClick(new PointerEventData(EventSystem.current));
                } else {
                    target.SendMessage("OnMouseDown");
                }
            } catch(Exception exception) {
                Debug.LogException(exception);
            }
            return true;
        }

        // Unity sends OnMouseDown to the behaviours of an object whose collider is tapped
        private static bool TakesMouseDown(GameObject target) {
            if(target.GetComponent<Collider>() == null) {
                return false;
            }
            foreach(MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>()) {
                if(behaviour.GetType().GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) {
                    return true;
                }
            }
            return false;
        }

        // an inactive object, or one under a transparent CanvasGroup, shows nothing
        private static void DescribeTree(Transform transform, string path, StringBuilder lines) {
            if(!transform.gameObject.activeSelf || !Visible(transform)) {
                return;
            }
            string shows = Describe(transform.gameObject);
            if(shows.Length > 0) {
                lines.Append("  ").Append(path).Append(shows).Append('\n');
            }
            foreach(Transform child in transform) {
                DescribeTree(child, path + "/" + child.name, lines);
            }
        }

        private static bool Visible(Transform transform) {
            CanvasGroup group = transform.GetComponent<CanvasGroup>();
            return group == null || !group.enabled || group.alpha > 0;
        }

        // what an object shows, each part after a space: the texts of its components with a string property
        // "text" (UI Text, TextMeshPro, …), then [button] (or [button, not interactable]), [clickable] (a
        // pointer-click handler) or [tappable] (a world object that takes OnMouseDown)
        private static string Describe(GameObject gameObject) {
            StringBuilder shows = new StringBuilder();
            foreach(Component component in gameObject.GetComponents<Component>()) {
                PropertyInfo textProperty = component.GetType().GetProperty("text", typeof(string));
                if(textProperty != null && textProperty.CanRead) {
                    string text = (string)textProperty.GetValue(component);
                    if(!string.IsNullOrEmpty(text)) {
                        shows.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
                    }
                }
            }
            Button button = gameObject.GetComponent<Button>();
            if(button != null) {
                shows.Append(button.interactable ? " [button]" : " [button, not interactable]");
            } else if(gameObject.GetComponent<IPointerClickHandler>() != null) {
                shows.Append(" [clickable]");
            } else if(TakesMouseDown(gameObject)) {
                shows.Append(" [tappable]");
            }
            return shows.ToString();
        }
    }
}
