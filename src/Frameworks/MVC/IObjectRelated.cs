using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Something that lives on a scene object.
    /// </summary>
    public interface IObjectRelated
    {
        GameObject GameObject { get; }
    }
}
