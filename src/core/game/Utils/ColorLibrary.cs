using UnityEngine;

namespace Zaltanix.Core.Game.Utils
{
    /// <summary>
    /// Handles a library of colors
    /// </summary>
    [CreateAssetMenu(fileName = "ColorLibrary", menuName = "Zaltanix/Settings/Color Library")]
    public class ColorLibrary : ScriptableObject,IColorLibrary
    {
        /// <summary>
        /// Default color that will be shown if a key is not present
        /// </summary>
        public Color defaultColor = Color.white;

        /// <summary>
        /// Array of colors
        /// </summary>
        public ColorLibraryNode[] colors;

        /// <summary>
        /// Gets a color associated to a key.
        /// </summary>
        /// <returns>The associated color.</returns>
        /// <param name="key">Key.</param>
        public Color GetAssociatedColor(string key)
        {
            // Linear search using ordinal, case-sensitive string comparison. The first matching
            // node wins, so a later duplicate key is never returned.
            for(int i = 0;i< colors.Length;i++)
            {
                if (colors[i].key == key)
                    return colors[i].color;
            }
            // Reached for an unknown key and for an empty array.
            return defaultColor;
        }

        /// <summary>
        /// Struct that holds key-value colors
        /// </summary>
        [System.Serializable]
        public struct ColorLibraryNode
        {
            /// <summary>
            /// The key.
            /// </summary>
            public string key;
            /// <summary>
            /// The associated color
            /// </summary>
            public Color color;
        }
    }
}
