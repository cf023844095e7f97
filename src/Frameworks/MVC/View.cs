/*
 * Base for MonoBehaviour views bound to one model. UpdateView activates the object, stores the
 * model and calls the subclass's Show, while Clean drops the model. The untyped model accessors
 * convert with as, so a model of another type is stored as null.
 */
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    public abstract class View<T> : MonoBehaviour, IModelRelated, IUpdatableView, IObjectRelated, IUpdatableView<T>
        where T : class, IModel
    {
        public delegate void ViewEvent(View<T> view);

        /// <summary>
        /// The handler starts as an empty method, so it can be invoked without a null check.
        /// </summary>
        public ViewEvent OnDestroy = DefaultAction;

        protected abstract void Show(T model);

        public T Model { get; private set; }

        public IModel BaseModel { get { return Model; } set { Model = value as T; } }

        public GameObject GameObject { get { return gameObject; } }


        public void UpdateView(T model)
        {
            gameObject.SetActive(true);

            Model = model;

            Show(model);
        }

        /// <summary>
        /// Preferably avoid this and use the other UpdateView so we don't go through the casting an isinstance works
        /// </summary>
        public void UpdateView(IModel model)
        {
            UpdateView(model as T);
        }

        public virtual void Clean()
        {
            Model = default(T);
            BaseModel = null;
        }

        public static void DefaultAction(View<T> view) { }
    }
}
