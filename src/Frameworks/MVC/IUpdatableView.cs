namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A view that shows a model given to it and is cleaned when it is freed.
    /// </summary>
    public interface IUpdatableView : IModelRelated, IObjectRelated
    {
        void UpdateView(IModel model);
        void Clean();
    }
}
