/*
 * All pool state is pooledElements, one entry per instance with its in-use flag. Initialize
 * prewarms once; Provide also works without it, creating instances on demand. Provide reuses the
 * first free entry or grows the list, Free and FreeAll deactivate and reparent, Unregister drops
 * an entry, and Dispose destroys what is left and allows a fresh Initialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.Utils.Pools
{
    /// <summary>
    /// Instances of one prefab, made through the container (so their [Inject] members are filled)
    /// and kept under the pool: Provide hands out a free one (or a new one), Free takes it back.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        [Serializable]
        public class PooledElement
        {
            public GameObject SceneObject;
            public bool IsUsed;
        }

        [SerializeField] private GameObject _prefab;
        [SerializeField] private int _initialSize;
        [Inject] private DiContainer _container;

        public readonly List<PooledElement> pooledElements = new List<PooledElement>();

        private bool _initialized;

        public void Initialize()
        {
            // Repeat calls do nothing until Dispose clears the flag.
            if (_initialized)
                return;
            _initialized = true;

            for (int i = 0; i < _initialSize; i++)
            {
                Create();
            }
        }

        public GameObject Provide()
        {
            // The first free entry in creation order wins: with the first of three in use, the
            // second is handed out.
            foreach (PooledElement element in pooledElements)
            {
                if (!element.IsUsed)
                {
                    return Use(element);
                }
            }
            // No entry is free, so the pool grows by one; it shrinks only through Unregister or
            // Dispose.
            return Use(Create());
        }

        public bool Free(GameObject sceneObject)
        {
            PooledElement element = Find(sceneObject);
            // An object the pool did not make, or one already unregistered, gives false and is
            // left as is.
            if (element == null)
                return false;

            element.IsUsed = false;
            sceneObject.SetActive(false);
            sceneObject.transform.SetParent(transform);
            return true;
        }

        public void FreeAll()
        {
            foreach (PooledElement element in pooledElements)
            {
                if (element.IsUsed)
                {
                    // Free changes only the entry and the object, not the list, so calling it
                    // while iterating is allowed.
                    Free(element.SceneObject);
                }
            }
        }

        /// <summary>
        /// The object leaves the pool, which no longer hands it out nor destroys it.
        /// </summary>
        public void Unregister(GameObject sceneObject)
        {
            PooledElement element = Find(sceneObject);
            if (element != null)
            {
                pooledElements.Remove(element);
            }
        }

        public void Dispose()
        {
            foreach (PooledElement element in pooledElements)
            {
                // Unity's == reports destroyed objects as null, so objects destroyed elsewhere are
                // skipped.
                if (element.SceneObject != null)
                {
                    Destroy(element.SceneObject);
                }
            }
            pooledElements.Clear();
            _initialized = false;
        }

        private PooledElement Create()
        {
            // Made through the container under the pool's transform; it stays inactive and free
            // until Provide uses it.
            GameObject sceneObject = _container.InstantiatePrefab(_prefab, transform);
            sceneObject.SetActive(false);
            PooledElement element = new PooledElement { SceneObject = sceneObject };
            pooledElements.Add(element);
            return element;
        }

        private GameObject Use(PooledElement element)
        {
            element.IsUsed = true;
            element.SceneObject.SetActive(true);
            return element.SceneObject;
        }

        private PooledElement Find(GameObject sceneObject)
        {
            foreach (PooledElement element in pooledElements)
            {
                if (element.SceneObject == sceneObject)
                {
                    return element;
                }
            }
            return null;
        }
    }
}
