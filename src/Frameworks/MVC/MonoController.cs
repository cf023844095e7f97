/*
 * Manages a single view that is created once from a prefab through the DI container and then
 * reused across Show calls. Freeing detaches the view, hides it and parks it at a stored position
 * instead of destroying it, and ProvideView reattaches it when it is next shown. Only Dispose
 * destroys the view.
 */
using System;
using UnityEngine;

namespace Zaltanix.Frameworks.MVC {
    using Zenject;

    public class MonoController<T, R> : Controller<T, R> where T : class, IModel where R : View<T> {
        public R View { get; private set; }

        [Inject]
        private DiContainer _container;

        [Header("References")] public R ViewPrefab;
        public Transform ViewParent;
        public R InitialView;

        [SerializeField] private Vector3 _pooledPosition;

        public override void Initialize() {
            if (this.InitialView != null) {
                this.View = this.InitialView;
            }
        }

        public override void Dispose() {
            if (this.View != null) {
                Destroy(this.View.gameObject);
            }
            this.View = null;
        }

        public override R Show(T model) {
            R view = base.Show(model);
            this.View = view;
            return view;
        }

        protected override R ProvideView() {
            if (this.View == null) {
                // Instantiating through the container lets the new view receive its own
                // injections; it is placed at the pooled world position before it is activated.
                this.View = this._container.InstantiatePrefabForComponent<R>(this.ViewPrefab);
                this.View.transform.SetParent(this.ViewParent);
				this.View.transform.position = this._pooledPosition;
                this.View.gameObject.SetActive(true);

				this.View.gameObject.transform.SetParent(this.ViewParent);
            } else if (this.View.transform.parent == null) {
                this.View.gameObject.transform.SetParent(this.ViewParent);
                this.View.gameObject.SetActive(true);
            }

            return this.View;
        }

        /// <summary>
        /// The View reference is kept, so the next Show reuses this object. The view passed in must
        /// not be null, and the result is always true.
        /// </summary>
        public override bool FreeView(IUpdatableView view) {
            view.Clean();
            view.GameObject.transform.SetParent(null);
            view.GameObject.SetActive(false);
            view.GameObject.transform.position = this._pooledPosition;

            return true;
        }
        public override bool FreeView(IModel model) {
            if (this.View == null)
            {
                return false;
            }
            // Frees only when the current view holds the very same model reference.
            if (this.View.Model != model)
            {
                return false;
            }
            return this.FreeView(this.View);
        }

        public bool FreeView()
        {
            return this.FreeView(this.View);
        }

        public override R Find(Func<T, bool> criteria)
        {
            if (this.View == null || !criteria(this.View.Model))
            {
                return null;
            }
            return this.View;
        }
    }
}
