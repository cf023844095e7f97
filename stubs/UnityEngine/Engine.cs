// Stand-in for the Unity engine's player loop (no renderer): the frame loop, object lifecycle, scene and prefab registry that the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class ListExtensions
    {
        // Removes by identity: destroyed engine objects compare equal to each other, as in the engine.
        internal static void RemoveRef<T>(this List<T> list, T item)
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }
    }

    public static class Engine
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<GameObject> _prefabObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<(Object obj, float time)> _destroyQueue = new List<(Object, float)>();
        private static readonly List<AsyncOperation> _operations = new List<AsyncOperation>();
        private static readonly List<(Func<bool> poll, AsyncOperation op)> _polls = new List<(Func<bool>, AsyncOperation)>();
        private static readonly Dictionary<string, Func<GameObject>> _prefabFactories = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<Type, int> _executionOrder = new Dictionary<Type, int>();
        private static long _creationOrder;
        private static int _prefabMode;
        private static int _suspend;
        private static float _fixedAccumulator;

        internal static SceneData LoadingScene;

        // ---------- host API ----------

        public static void RegisterScene(string sceneName, Action builder) { SceneManager.Register(sceneName, builder); }

        public static void RegisterPrefab(string resourcesPath, Func<GameObject> factory)
        {
            var key = Resources.Normalize(resourcesPath);
            _prefabFactories[key] = factory;
            _prefabs.Remove(key);
        }

        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            RunOperations();
            RunStarts();
            _fixedAccumulator += Time.deltaTime;
            // At most ten FixedUpdate steps run in one frame, and a frame that runs ten drops any
            // time left over; Unity bounds this catch-up through Time.maximumDeltaTime rather than
            // by a count of steps.
            int steps = 0;
            while (_fixedAccumulator >= Time.fixedDeltaTime && steps++ < 10)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            if (steps >= 10) _fixedAccumulator = 0f;
            Broadcast("Update");
            Coroutines.Tick();
            Animator.UpdateAll(Time.deltaTime);
            Broadcast("LateUpdate");
            // OnGUI is called once per frame here; Unity may call it several times in one frame,
            // once for each GUI event, such as layout and repaint.
            Broadcast("OnGUI");
            GUI.EndFrame();
            Coroutines.EndOfFrame();
            RunDestroys();
        }

        public static void RunFor(float seconds, float step = 0.05f)
        {
            if (step <= 0f) step = 0.05f;
            for (float t = 0f; t < seconds - 1e-6f; t += step) RunFrame(Math.Min(step, seconds - t));
        }

        public static void SetApplicationPaused(bool paused)
        {
            foreach (var mb in ActiveBehaviours().ToArray())
            {
                if (Object.IsNull(mb) || !mb.isActiveAndEnabled) continue;
                Messages.Send(mb, "OnApplicationPause", paused);
                Messages.Send(mb, "OnApplicationFocus", !paused);
            }
            if (paused) PlayerPrefs.Save();
        }

        // Lets real time pass with no frame (the app in the background): Time.realtimeSinceStartup moves on.
        public static void AdvanceRealTime(float seconds) { Time.AdvanceRealTime(seconds); }

        public static void Reset()
        {
            _suspend = 0;
            _prefabMode = 0;
            LoadingScene = null;
            foreach (var go in _objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            foreach (var go in _prefabObjects.ToArray()) DestroyNow(go);
            _objects.Clear();
            _prefabObjects.Clear();
            _behaviours.Clear();
            _destroyQueue.Clear();
            _operations.Clear();
            _polls.Clear();
            _prefabFactories.Clear();
            _prefabs.Clear();
            _fixedAccumulator = 0f;
            Coroutines.Clear();
            Animator.ResetState();
            SceneManager.ResetState();
            Resources.ResetState();
            Time.ResetState();
            GUI.ResetState();
            Application.ResetState();
            Screen.ResetState();
            PlayerPrefs.Reload();
        }

        // ---------- internals used by the engine types ----------

        internal static long NextCreationOrder() { return ++_creationOrder; }

        internal static IEnumerable<GameObject> AllGameObjects() { return _objects.Where(g => !g._destroyed).ToArray(); }

        internal static IEnumerable<MonoBehaviour> ActiveBehaviours() { return _behaviours.Where(b => !b._destroyed && b._gameObject.activeInHierarchy); }

        internal static bool Deferring { get { return _suspend > 0 || LoadingScene != null && SceneManager.BuilderRunning; } }

        internal static void OnGameObjectCreated(GameObject go)
        {
            if (_prefabMode > 0)
            {
                go._isPrefab = true;
                _prefabObjects.Add(go);
                return;
            }
            _objects.Add(go);
            go._scene = LoadingScene ?? SceneManager.ActiveSceneData();
            go._scene.roots.Add(go);
        }

        internal static void SetSceneRecursive(GameObject go, SceneData scene, bool isPrefab)
        {
            if (go._isPrefab != isPrefab)
            {
                if (isPrefab) { _objects.RemoveRef(go); _prefabObjects.Add(go); }
                else { _prefabObjects.RemoveRef(go); _objects.Add(go); }
                foreach (var c in go._components) if (c is MonoBehaviour mb) { if (isPrefab) _behaviours.RemoveRef(mb); else if (!_behaviours.Contains(mb)) _behaviours.Add(mb); }
                go._isPrefab = isPrefab;
            }
            go._scene = scene;
            foreach (var child in go._transform._children) SetSceneRecursive(child._gameObject, scene, isPrefab);
        }

        internal static void OnComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || c._gameObject._isPrefab) return;
            _behaviours.Add(mb);
            if (Deferring || !c._gameObject.activeInHierarchy) return;
            AwakeAndEnable(mb);
        }

        internal static void RegisterClonedBehaviour(MonoBehaviour mb)
        {
            if (!mb._gameObject._isPrefab) _behaviours.Add(mb);
        }

        internal static void SuspendLifecycle() { _suspend++; }

        internal static void ResumeLifecycle(GameObject root)
        {
            _suspend--;
            if (!Deferring && root != null && root.activeInHierarchy) ActivateHierarchy(root);
        }

        internal static void BeginPrefab() { _prefabMode++; }
        internal static void EndPrefab() { _prefabMode--; }

        // After a scene's builder: Awake/OnEnable for every behaviour created while it ran that is active now
        // (wherever it went, DontDestroyOnLoad included), in execution order, then creation order.
        internal static void AwakeScene(SceneData scene)
        {
            var list = _behaviours.Where(b => !b._destroyed && !b._awoken && b._gameObject.activeInHierarchy)
                .OrderBy(ExecutionOrder).ThenBy(b => b._gameObject._creationOrder).ThenBy(b => b._instanceId).ToList();
            foreach (var mb in list)
                if (!mb._destroyed && !mb._awoken && mb._gameObject.activeInHierarchy) AwakeAndEnable(mb);
        }

        private static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb._enabled && !mb._onEnableCalled && !mb._destroyed && mb._gameObject.activeInHierarchy)
            {
                mb._onEnableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb._onEnableCalled) return;
            mb._onEnableCalled = false;
            Messages.Call(mb, "OnDisable");
        }

        internal static void ActivateHierarchy(GameObject root)
        {
            foreach (var go in Descendants(root, false).ToArray())
                foreach (var c in go._components.ToArray())
                    if (c is MonoBehaviour mb && !mb._destroyed && go.activeInHierarchy) AwakeAndEnable(mb);
        }

        internal static void OnHierarchyActiveChanged(GameObject go, bool active)
        {
            if (go._isPrefab || Deferring) return;
            if (active) { ActivateHierarchy(go); return; }
            foreach (var g in Descendants(go, true).ToArray())
                foreach (var c in g._components.ToArray())
                    if (c is MonoBehaviour mb && !mb._destroyed)
                    {
                        Disable(mb);
                        Coroutines.StopAll(mb);
                    }
        }

        internal static void OnBehaviourEnabledChanged(Behaviour b, bool enabled)
        {
            if (!(b is MonoBehaviour mb) || mb._destroyed || !mb._awoken || !mb._gameObject.activeInHierarchy || Deferring) return;
            if (enabled) AwakeAndEnable(mb); else Disable(mb);
        }

        internal static int ExecutionOrder(MonoBehaviour mb)
        {
            var t = mb.GetType();
            lock (_executionOrder)
            {
                if (!_executionOrder.TryGetValue(t, out int order))
                {
                    var a = (DefaultExecutionOrder)Attribute.GetCustomAttribute(t, typeof(DefaultExecutionOrder), true);
                    _executionOrder[t] = order = a?.order ?? 0;
                }
                return order;
            }
        }

        // Depth-first: the object, then its children in sibling order.
        internal static IEnumerable<GameObject> Descendants(GameObject root, bool includeInactive)
        {
            if (root == null || !includeInactive && !root.activeInHierarchy && !root._isPrefab) yield break;
            if (!includeInactive && root._isPrefab && !root._activeSelf) yield break;
            yield return root;
            foreach (var child in root._transform._children.ToArray())
                foreach (var g in Descendants(child._gameObject, includeInactive)) yield return g;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var go in _objects.ToArray())
            {
                if (go._destroyed || !includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go._components.ToArray())
                    if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var pending = _behaviours.Where(b => !b._started && b._awoken && !b._destroyed && b._enabled && b._gameObject.activeInHierarchy)
                    .OrderBy(ExecutionOrder).ThenBy(b => b._gameObject._creationOrder).ToList();
                if (pending.Count == 0) return;
                foreach (var mb in pending)
                {
                    if (mb._started || mb._destroyed || !mb.isActiveAndEnabled) continue;
                    mb._started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            var list = _behaviours.Where(b => b._started && Messages.Has(b, message)).OrderBy(ExecutionOrder).ToList();
            foreach (var mb in list)
                if (!mb._destroyed && mb.isActiveAndEnabled) Messages.Call(mb, message);
        }

        // ---------- async operations ----------

        internal static AsyncOperation Schedule(AsyncOperation op, Action work)
        {
            op.Work = work;
            op.SetFrame = Time.frameCount;
            _operations.Add(op);
            return op;
        }

        // Checked at the start of each frame until it answers true; then the operation (if any) completes.
        internal static void Poll(Func<bool> poll, AsyncOperation op)
        {
            _polls.Add((poll, op));
        }

        private static void RunOperations()
        {
            foreach (var p in _polls.ToArray())
            {
                bool done;
                try { done = p.poll(); }
                catch (Exception e) { Debug.LogException(e); done = true; }
                if (!done) continue;
                _polls.Remove(p);
                p.op?.Complete();
            }
            foreach (var op in _operations.ToArray())
            {
                // An operation does all its work and completes at the start of the first frame
                // after the one that scheduled it; in Unity, an asynchronous operation such as a
                // scene load may take several frames.
                if (op.SetFrame >= Time.frameCount) continue;
                _operations.Remove(op);
                try { op.Work?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
                op.Complete();
            }
        }

        // ---------- destroy ----------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            _destroyQueue.Add((obj, Time.time + Math.Max(0f, t)));
        }

        private static void RunDestroys()
        {
            var due = _destroyQueue.Where(d => d.time <= Time.time).ToList();
            _destroyQueue.RemoveAll(d => d.time <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t: Debug.LogError("Destroy: a Transform goes only with its GameObject (" + t.name + ")."); break;
                case Component c: DestroyComponent(c); break;
                case ScriptableObject so:
                    Messages.Call(so, "OnDisable");
                    Messages.Call(so, "OnDestroy");
                    so._destroyed = true;
                    break;
                default: obj._destroyed = true; break;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            var all = Descendants(root, true).ToList();
            if (root.activeInHierarchy)
                foreach (var go in all)
                    foreach (var c in go._components.ToArray())
                        if (c is MonoBehaviour mb && !mb._destroyed) Disable(mb);
            foreach (var go in all)
                foreach (var c in go._components.ToArray())
                    if (c is MonoBehaviour mb && !mb._destroyed)
                    {
                        Coroutines.StopAll(mb);
                        if (mb._awoken) Messages.Call(mb, "OnDestroy");
                    }
            var t = root._transform;
            if (t._parent != null) t._parent._children.RemoveRef(t);
            else root._scene?.roots.RemoveRef(root);
            foreach (var go in all)
            {
                foreach (var c in go._components)
                {
                    c._destroyed = true;
                    if (c is MonoBehaviour mb) _behaviours.RemoveRef(mb);
                }
                go._destroyed = true;
                _objects.RemoveRef(go);
                _prefabObjects.RemoveRef(go);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (c._gameObject.activeInHierarchy) Disable(mb);
                Coroutines.StopAll(mb);
                if (mb._awoken) Messages.Call(mb, "OnDestroy");
                _behaviours.RemoveRef(mb);
            }
            c._gameObject._components.RemoveRef(c);
            c._destroyed = true;
        }

        // ---------- prefabs ----------

        internal static GameObject GetPrefab(string path)
        {
            var key = Resources.Normalize(path);
            if (_prefabs.TryGetValue(key, out var prefab) && prefab != null) return prefab;
            if (!_prefabFactories.TryGetValue(key, out var factory)) return null;
            BeginPrefab();
            try { prefab = factory(); }
            finally { EndPrefab(); }
            if (prefab != null && !prefab._isPrefab)
            {
                if (prefab._transform._parent != null) prefab._transform.SetParent(null, false);
                prefab._scene?.roots.RemoveRef(prefab);
                SetSceneRecursive(prefab, null, true);
            }
            _prefabs[key] = prefab;
            return prefab;
        }
    }
}
