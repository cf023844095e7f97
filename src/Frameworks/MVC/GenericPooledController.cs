/*
 * Shows and frees views taken from an ObjectPool on the same GameObject, and works with any IModel
 * rather than a fixed type pair. Initialize fetches and initializes the pool once. Show and
 * FreeAll call Initialize on demand, so the controller can be used before the DI container
 * initializes it. Freeing cleans a view and hands its GameObject back to the pool, and the Find
 * methods scan in-use pool elements for a match.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.Pools;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    using UnityEngine;

    [RequireComponent(typeof(ObjectPool))]
    public class GenericPooledController : MonoBehaviour, IController, IInitializable, IDisposable
    {
        public ObjectPool Pool { get; private set; }

        /// <summary>
        /// Makes Initialize set up the pool only once; Dispose clears it, so a later Initialize
        /// sets the pool up again.
        /// </summary>
        private bool _isInitialized;


        #region IInitializable implementation

        public virtual void Initialize()
        {
            if (this._isInitialized)
            {
                return;
            }
            this._isInitialized = true;

            this.Pool = this.gameObject.GetComponent<ObjectPool>();
            this.Pool.Initialize();
        }

        #endregion
        #region IDisposable implementation

        public virtual void Dispose()
        {
            this.Pool.Dispose();
            this._isInitialized = false;
        }

        #endregion

        public IUpdatableView Show(IModel model)
        {
            if (!this._isInitialized)
            {
                this.Initialize();
            }
            IUpdatableView view = this.Pool.Provide().GetComponent<IUpdatableView>();
            view.UpdateView(model);
            return view;
        }

        public bool FreeView(IModel model)
        {
            if (model == null)
            {
                return true;
            }

            // Every pool element is checked, whether in use or not, and the first whose view holds
            // the same model reference is freed. False means no element matched, and a null model
            // counts as already freed and returns true.
            foreach (var poolElement in this.Pool.pooledElements)
            {
                IUpdatableView vista = poolElement.SceneObject.GetComponent<IUpdatableView>();
                if (vista != null && vista.BaseModel == model)
                {
                    return this.FreeView(vista);
                }
            }

            return false;
        }
        
        
        public bool FreeView(IUpdatableView view)
        {
            if (view == null)
            {
                return true;
            }
            
            GameObject objectView = view.GameObject;
            // Clean runs before the object goes back to the pool, so a view reused by the next
            // Show starts from a cleaned state; a null view returns true.
            view.Clean();
            return this.Pool.Free(objectView);
        }
        
        public void FreeAll()
        {
            if (!this._isInitialized)
            {
                this.Initialize();
            }
            
            // Views are gathered first and freed in a second loop, so no view is freed during the
            // walk over pooledElements.
            List<IUpdatableView> viewsList = new List<IUpdatableView>();
            foreach (var poolElement in this.Pool.pooledElements)
            {
                if (poolElement.IsUsed)
                {
                    IUpdatableView vista = poolElement.SceneObject.GetComponent<IUpdatableView>();
                    
                    if (vista != null)
                    {
                        viewsList.Add(vista);
                    }
                }
            }

            foreach (var vista in viewsList)
            {
                this.FreeView(vista);
            }
        }
        
        public GameObject Find(Func<GameObject, bool> function)
        {
            foreach (var poolElement in this.Pool.pooledElements)
            {
                if (poolElement.IsUsed)
                {
                    // Unity makes a destroyed scene object compare equal to null, so such elements
                    // are skipped.
                    if (poolElement.SceneObject == null)
                    {
                        continue;
                    }

                    GameObject element = poolElement.SceneObject;
                    if (function(element))
                    {
                        return element;
                    }
                }
            }

            return null;
        }
        
        public R Find<T, R>(Func<T, bool> function) where T : class, IModel where R : View<T>
        {
            foreach (var poolElement in this.Pool.pooledElements)
            {
                if (poolElement.IsUsed)
                {
                    if (poolElement.SceneObject == null)
                    {
                        continue;
                    }

                    // Only in-use elements that carry an R component are tested, and the criteria
                    // receives that view's Model, not the GameObject.
                    R element = poolElement.SceneObject.GetComponent<R>();
                    if (element != null)
                    {
                        if (function(element.Model))
                        {
                            return element;
                        }
                    }
                }
            }

            return null;
        }
    }
}
