/*
 * Abstract base for MonoBehaviour controllers that pair a model type T with a view type R. Show
 * gets a view from the subclass through ProvideView and pushes the model into it with UpdateView,
 * so subclasses decide where views come from and how they are freed. A registered view unregisters
 * itself through its OnDestroy event.
 */
using System;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
	using UnityEngine;

	public abstract class Controller <T,R> : MonoBehaviour, IInitializable, IDisposable, IController where T : class, IModel where R : View<T>
	{
		public abstract void Initialize();
		public abstract void Dispose();

        protected abstract R ProvideView();
		public abstract R Find(Func<T, bool> criteria);
        public abstract bool FreeView(IUpdatableView view);
        public abstract bool FreeView(IModel model);
        
		public virtual R Show(T model)
		{
			R view = this.ProvideView();
			view.UpdateView(model);
			return view;
		}
        public IUpdatableView Show(IModel model)
        {
            // A model that is not a T becomes null through the as cast and is passed on as null.
            return (IUpdatableView)this.Show(model as T);
        }
        
        public R Show(T model, Transform parent)
        {
            R view = this.Show(model);
            view.transform.SetParent(parent);
            view.transform.localPosition = Vector3.zero;
            // World rotation, not local rotation, is reset to identity, while position and scale
            // are reset relative to the new parent.
            view.transform.rotation = Quaternion.identity;
            view.transform.localScale = Vector3.one;
            
            return view;
        }

        protected virtual void OnViewDestroyed(View<T> view)
        {
            R viewResult = view as R;
            this.UnregisterView(viewResult);
        }

        protected virtual void RegisterView(R view)
	    {
		    view.OnDestroy += this.OnViewDestroyed;
	    }

	    protected virtual void UnregisterView(R view)
	    {
		    view.OnDestroy -= this.OnViewDestroyed;
	    }
    }
}
