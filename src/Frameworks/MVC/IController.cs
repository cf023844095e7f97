namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Shows models in views and frees the views again.
    /// </summary>
    public interface IController
    {
        IUpdatableView Show(IModel model);
        bool FreeView(IModel model);
        bool FreeView(IUpdatableView view);
    }
}
