using UnityEngine;

namespace Zaltanix.Core.Game.Utils
{
    /// <summary>
    /// Colors of the UI by key.
    /// </summary>
    public interface IColorLibrary
    {
        Color GetAssociatedColor(string key);
    }
}
