using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Pool
{
    /// <summary>
    /// Keyed pool of prefab instances. New instances are made through the container, so their
    /// [Inject] members are filled; released ones are deactivated under the pool and handed out
    /// again for the same key.
    /// </summary>
    public class GameObjectPool : MonoBehaviour
    {
        [Serializable]
        public class Entry
        {
            public string key;
            public GameObject prefab;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        [Inject] private DiContainer _container;

        private readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, Stack<GameObject>> _free = new Dictionary<string, Stack<GameObject>>();
        private readonly Dictionary<GameObject, string> _keys = new Dictionary<GameObject, string>();
        private bool _initialized;

        /// <summary>
        /// Registers the prefabs. Later calls do nothing.
        /// </summary>
        public void Init()
        {
            if (_initialized) return;
            _initialized = true;

            foreach (Entry entry in _entries)
            {
                _prefabs[entry.key] = entry.prefab;
                if (!_free.ContainsKey(entry.key))
                {
                    _free[entry.key] = new Stack<GameObject>();
                }
            }
        }

        public GameObject getObject(string key)
        {
            if (!_initialized) Init();

            GameObject pooled = null;
            if (_free.TryGetValue(key, out Stack<GameObject> free))
            {
                while (pooled == null && free.Count > 0)
                {
                    pooled = free.Pop();
                }
            }

            if (pooled == null)
            {
                pooled = Create(key);
            }

            pooled.SetActive(true);
            return pooled;
        }

        public T Provide<T>(string key) where T : Component
        {
            return getObject(key).GetComponent<T>();
        }

        /// <summary>
        /// Gives an instance back to the pool. An object the pool did not make is destroyed.
        /// </summary>
        public void unloadObject(GameObject pooled)
        {
            if (pooled == null) return;

            if (!_keys.TryGetValue(pooled, out string key))
            {
                Destroy(pooled);
                return;
            }

            pooled.SetActive(false);
            pooled.transform.SetParent(transform, false);

            Stack<GameObject> free = _free[key];
            if (!free.Contains(pooled))
            {
                free.Push(pooled);
            }
        }

        private GameObject Create(string key)
        {
            if (!_prefabs.TryGetValue(key, out GameObject prefab) || prefab == null)
            {
                throw new ArgumentException("No prefab in pool " + name + " for key " + key);
            }

            GameObject instance = _container.InstantiatePrefab(prefab, transform);
            _keys[instance] = key;
            return instance;
        }
    }
}
