using System.Collections.Generic;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class ListExtensions
    {
        /// <summary>
        /// The items in order with the separator between them: {"Tutorial", "Basic"} and "/" give "Tutorial/Basic".
        /// </summary>
        public static string ToReadableString(this IList<string> list, string separator)
        {
            return string.Join(separator, list);
        }
    }
}
