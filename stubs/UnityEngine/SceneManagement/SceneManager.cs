// Stand-in for UnityEngine.SceneManagement (Unity engine): SceneManager, which loads a scene by running the builder the host registered for it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private sealed class Registration { public string Name; public Action Builder; public int BuildIndex; }

        private static readonly List<Registration> _registered = new List<Registration>();
        private static readonly List<SceneData> _loaded = new List<SceneData>();
        private static SceneData _active;
        private static SceneData _dontDestroy;

        internal static bool BuilderRunning;

        public static int sceneCount { get { return _loaded.Count(s => s.isLoaded); } }

        internal static void Register(string name, Action builder)
        {
            _registered.RemoveAll(r => r.Name == name);
            int buildIndex = _registered.Count == 0 ? 0 : _registered.Max(r => r.BuildIndex) + 1;
            _registered.Add(new Registration { Name = name, Builder = builder, BuildIndex = buildIndex });
        }

        internal static void ResetState()
        {
            _registered.Clear();
            _loaded.Clear();
            _active = null;
            _dontDestroy = null;
            BuilderRunning = false;
        }

        internal static SceneData ActiveSceneData()
        {
            if (_active == null)
            {
                _active = new SceneData { name = "Untitled", buildIndex = -1, isLoaded = true };
                _loaded.Add(_active);
            }
            return _active;
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            if (root._isPrefab) return;
            if (_dontDestroy == null) _dontDestroy = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true, dontDestroyOnLoad = true };
            if (root._scene == _dontDestroy) return;
            root._scene?.roots.RemoveRef(root);
            _dontDestroy.roots.Add(root);
            Engine.SetSceneRecursive(root, _dontDestroy, false);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.Data == null || !scene.isLoaded || scene.Data.dontDestroyOnLoad) return false;
            _active = scene.Data;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(_loaded.FirstOrDefault(s => s.name == name));
        }

        public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene(_loaded.FirstOrDefault(s => s.buildIndex == buildIndex)); }

        public static Scene GetSceneAt(int index) { return new Scene(_loaded.Where(s => s.isLoaded).ElementAt(index)); }

        // ---------- loading ----------

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// Unity finishes a LoadScene on the next frame; here the builder runs and the scene awakes
        /// before the call returns.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { var r = Find(sceneName); if (r != null) Load(r, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadAsync(Find(sceneName), mode); }

        private static AsyncOperation LoadAsync(Registration r, LoadSceneMode mode)
        {
            if (r == null) return null;
            var op = new AsyncOperation { progress = 0.9f };
            return Engine.Schedule(op, () => Load(r, mode));
        }

        private static Registration Find(string name)
        {
            var r = _registered.FirstOrDefault(x => x.Name == name);
            if (r == null) Debug.LogError("Scene '" + name + "' cannot be loaded: the host registered no scene of that name.");
            return r;
        }

        private static void Load(Registration r, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in _loaded.ToArray()) Unload(s);
            var scene = new SceneData { name = r.Name, buildIndex = r.BuildIndex };
            _loaded.Add(scene);
            if (mode == LoadSceneMode.Single || _active == null || !_active.isLoaded) _active = scene;
            var previousLoading = Engine.LoadingScene;
            bool previousBuilder = BuilderRunning;
            Engine.LoadingScene = scene;
            try
            {
                BuilderRunning = true;
                try { r.Builder?.Invoke(); }
                finally { BuilderRunning = previousBuilder; }
                scene.isLoaded = true;
                Engine.AwakeScene(scene);
            }
            finally { Engine.LoadingScene = previousLoading; }
        }

        // ---------- unloading ----------

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName) { var s = GetSceneByName(sceneName).Data; if (s == null) return false; Unload(s); return true; }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadAsync(GetSceneByName(sceneName).Data); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadAsync(GetSceneByBuildIndex(sceneBuildIndex).Data); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadAsync(scene.Data); }

        private static AsyncOperation UnloadAsync(SceneData s)
        {
            // Unlike the engine, the last loaded scene may go too (the host always loads the next one).
            if (s == null || !s.isLoaded)
            {
                Debug.LogWarning("UnloadSceneAsync: the scene is not loaded.");
                return null;
            }
            return Engine.Schedule(new AsyncOperation(), () => Unload(s));
        }

        private static void Unload(SceneData s)
        {
            if (!_loaded.Contains(s)) return;
            s.isLoaded = false;
            _loaded.Remove(s);
            if (_active == s) _active = _loaded.FirstOrDefault(x => x.isLoaded);
            foreach (var root in s.roots.ToArray()) Engine.DestroyNow(root);
            s.roots.Clear();
        }
    }
}
