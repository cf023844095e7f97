/*
 * Routes views to one of several GenericPooledController pools, each keyed by a type string set in
 * the inspector. Calls that name a type look up the pool with FindPool and forward to it. Calls
 * without a type try every pool in array order until one reports success. Initialize and Dispose
 * reach every pool, and Show initializes lazily on first use.
 */
using System;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Serializable so that each entry's type key and pool can be set in the inspector; Dispose
    /// skips an entry that has no pool assigned.
    /// </summary>
    [Serializable]
    public class PoolByTypeNode : IDisposable
    {
        public string Type;
        public GenericPooledController Pool;

        public void Dispose()
        {
            if (this.Pool != null)
            {
                this.Pool.Dispose();
            }
        }
    }

    public class PooledByTypeController : MonoBehaviour, IInitializable, IDisposable
    {
        public PoolByTypeNode[] Pools;

        private bool _isInitialized;

        #region IInitializable implementation

        public virtual void Initialize()
        {
            if (this._isInitialized)
            {
                return;
            }
            this._isInitialized = true;

            foreach (var poolNode in this.Pools)
            {
                poolNode.Pool.Initialize();
            }
        }

        #endregion

        #region IDisposable implementation

        public virtual void Dispose()
        {
            foreach (var poolNode in this.Pools)
            {
                poolNode.Dispose();
            }
            this._isInitialized = false;
        }

        #endregion
        
        
        public GenericPooledController FindPool(string type)
        {
            // Linear scan using ordinal string equality. If keys repeat, the first entry wins, and
            // an unknown key logs a warning and returns null.
            foreach (var poolNode in this.Pools)
            {
                if (poolNode.Type == type)
                {
                    return poolNode.Pool;
                }
            }
            
            Debug.LogWarning("Controller " + this.name + " does not support the type " + type);
            return null;
        }

        public IUpdatableView Show(string type, IModel model)
        {
            if (!this._isInitialized)
            {
                this.Initialize();
            }
            
            GenericPooledController pool = this.FindPool(type);
            if (pool == null)
            {
                return null;
            }
            return pool.Show(model);
        }

        public bool FreeView(string type, IUpdatableView view)
        {
            GenericPooledController pool = this.FindPool(type);
            if (pool == null)
            {
                return false;
            }
            return pool.FreeView(view);
        }

        public bool FreeView(string type, IModel model)
        {
            GenericPooledController pool = this.FindPool(type);
            if (pool == null)
            {
                return false;
            }
            return pool.FreeView(model);
        }
        
        public bool FreeView(IUpdatableView view)
        {
            // Each attempt cleans the view before that pool tries to free it. The loop stops at
            // the first pool whose FreeView returns true, and a null view stops at the first pool
            // because GenericPooledController treats null as already freed.
            foreach (var poolNode in this.Pools)
            {
                if (poolNode.Pool.FreeView(view))
                {
                    return true;
                }
            }

            return false;
        }

        public bool FreeView(IModel model)
        {
            foreach (var poolNode in this.Pools)
            {
                if (poolNode.Pool.FreeView(model))
                {
                    return true;
                }
            }

            return false;
        }

        public void FreeAll()
        {
            foreach (var poolNode in this.Pools)
            {
                poolNode.Pool.FreeAll();
            }
        }
    }
}
