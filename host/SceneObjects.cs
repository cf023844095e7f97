using zaltanix.taskmanager;
using UnityEngine;

namespace Host {
    // small helpers of the scene builders
    public static class SceneObjects {
        public static GameObject AddChild(GameObject parent, string name) {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        // a task on a new child of parent, after the parent's other children: a TaskManager runs its tasks in
        // hierarchy order
        public static T AddTask<T>(GameObject parent) where T : Task {
            return AddChild(parent, typeof(T).Name).AddComponent<T>();
        }
    }
}
