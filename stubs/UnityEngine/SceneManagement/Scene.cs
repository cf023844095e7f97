// Stand-in for UnityEngine.SceneManagement (Unity engine): Scene, a handle on a loaded scene and its root objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        private static int _nextHandle;
        internal readonly int handle = ++_nextHandle;
        internal string name;
        internal int buildIndex;
        internal bool isLoaded;
        internal bool dontDestroyOnLoad;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene
    {
        private readonly SceneData _data;

        internal Scene(SceneData data) { _data = data; }

        internal SceneData Data { get { return _data; } }

        public string name { get { return _data?.name; } }
        public bool isLoaded { get { return _data != null && _data.isLoaded; } }
        public int handle { get { return _data?.handle ?? 0; } }

        /// <summary>
        /// Unity throws for a scene that is not loaded; this stub returns its live roots anyway, or
        /// an empty array for a default Scene.
        /// </summary>
        public GameObject[] GetRootGameObjects() { return _data?.roots.Where(g => !g._destroyed).ToArray() ?? new GameObject[0]; }

        public static bool operator ==(Scene a, Scene b) { return a._data == b._data; }
        public static bool operator !=(Scene a, Scene b) { return a._data != b._data; }
        public override bool Equals(object other) { return other is Scene s && s._data == _data; }
        public override int GetHashCode() { return handle; }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }
}
