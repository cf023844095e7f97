namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Something that holds a model.
    /// </summary>
    public interface IModelRelated
    {
        IModel BaseModel { get; set; }
    }
}
