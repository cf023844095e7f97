namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A view of one model type.
    /// </summary>
    public interface IUpdatableView<T> where T : class, IModel
    {
        void UpdateView(T model);
    }
}
