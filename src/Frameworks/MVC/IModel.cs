namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A model that views show and controllers find by its id.
    /// </summary>
    public interface IModel
    {
        string Id { get; set; }
    }
}
