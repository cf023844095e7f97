using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace zaltanix.input
{
    /// <summary>
    /// Input module whose filter, while clickableObject is set, lets through only the clicks on
    /// that object (onTouchHandled) and on the clickableWithoutCallbackObjects (no callback);
    /// any other click is dropped (onTouchUnhandled). A click on a child counts as a click on the
    /// named parent.
    /// </summary>
    public class FilteredInputModule : StandaloneInputModule
    {
        public string clickableObject;
        public string[] clickableWithoutCallbackObjects;
        public Action onTouchHandled;
        public Action onTouchUnhandled;

        public bool isFilterEnabled
        {
            get { return !string.IsNullOrEmpty(clickableObject); }
        }

        /// <summary>
        /// Tells whether a click on target passes the filter and runs the filter's callbacks.
        /// </summary>
        public bool FilterClick(GameObject target)
        {
            if (!isFilterEnabled)
            {
                return true;
            }

            if (IsNamedOrChildOf(target, clickableObject))
            {
                Debug.Log("#Input# Click on " + target.name + " allowed by the filter.");
                onTouchHandled?.Invoke();
                return true;
            }

            if (clickableWithoutCallbackObjects != null)
            {
                foreach (string clickable in clickableWithoutCallbackObjects)
                {
                    if (IsNamedOrChildOf(target, clickable))
                    {
                        return true;
                    }
                }
            }

            Debug.Log("#Input# Click on " + target.name + " blocked by the filter (only " + clickableObject + " is clickable).");
            onTouchUnhandled?.Invoke();
            return false;
        }

        private static bool IsNamedOrChildOf(GameObject target, string objectName)
        {
            if (string.IsNullOrEmpty(objectName))
            {
                return false;
            }

            for (Transform current = target.transform; current != null; current = current.parent)
            {
                if (current.name == objectName)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
