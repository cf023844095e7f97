/*
 * Controller that takes its views from the ObjectPool on the same GameObject instead of creating
 * them, and hands them back to the pool when freed. It initializes lazily on the first view
 * request or search, and after Dispose the next such call initializes the pool again. Views are
 * located by scanning the pool's elements for their R component.
 */
using Zaltanix.Core.Game.Utils.Pools;
using System;
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    [RequireComponent(typeof(ObjectPool))]
    public class PooledController<T, R> : Controller<T, R>
        where T : class, IModel
        where R : View<T>
    {
        public ObjectPool Pool { get; private set; }

        private bool _isInitialized = false;

        public override void Initialize()
        {
            // This guard turns repeated calls into no-ops until Dispose clears the flag.
            if (_isInitialized) { return; }

            _isInitialized = true;

            if (Pool == null)
            {
                Pool = gameObject.GetComponent<ObjectPool>();
            }

            Pool.Initialize();
        }

        public override void Dispose()
        {
            _isInitialized = false;
        }

        protected override void OnViewDestroyed(View<T> view)
        {
            base.OnViewDestroyed(view);

            Pool.Unregister(view.gameObject);
        }

        protected override R ProvideView()
        {
            if (!_isInitialized) { Initialize(); }
            return Pool.Provide().GetComponent<R>();
        }

        /// <summary>
        /// A null model counts as success. Otherwise it scans all pooled objects, including unused
        /// ones, for a view holding this exact model reference and frees the first one found. It
        /// returns false when no view shows the model.
        /// </summary>
        public bool FreeView(T model)
        {
            if (model == null)
            {
                return true;
            }

            foreach (var pooled in Pool.pooledElements)
            {
                var loopView = pooled.SceneObject.GetComponent<R>();

                if (loopView != null && loopView.Model == model)
                {
                    return FreeView(loopView);
                }
            }

            return false;
        }

        /// <summary>
        /// Avoid this and use the other FreeView so we don't go through the casting an isinstance works
        /// </summary>
        public override bool FreeView(IModel model)
        {
            // A model that is not a T becomes null after the as cast, so the call reports success
            // without freeing anything.
            return FreeView(model as T);
        }

        public bool FreeView(R view)
        {
            if (view == null)
            {
                return true;
            }

            // Clean clears the model before the object returns to the pool, so a later FreeView by
            // model cannot match this view.
            view.Clean();
            return Pool.Free(view.gameObject);
        }

        /// <summary>
        /// Avoid this and use the other FreeView so we don't go through the casting an isinstance works
        /// </summary>
        public override bool FreeView(IUpdatableView view)
        {
            return FreeView(view as R);
        }

        public void FreeAll()
        {
            foreach (var pooled in Pool.pooledElements)
            {
                if (pooled.IsUsed)
                {
                    var view = pooled.SceneObject.GetComponent<R>();

                    if (view != null) { view.Clean(); }
                }
            }

            Pool.FreeAll();
        }

        public override R Find(Func<T, bool> function)
        {
            if (!_isInitialized) { Initialize(); }

            foreach (var pooled in Pool.pooledElements)
            {
                if (pooled.IsUsed)
                {
                    var view = pooled.SceneObject.GetComponent<R>();

                    // Only views in use are tested. The predicate receives each view's model, the
                    // first match wins, and null is returned when nothing matches.
                    if (function(view.Model)) { return view; }
                }
            }

            return null;
        }
    }
}
