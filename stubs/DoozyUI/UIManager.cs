// Stand-in for DoozyUI (UI management): UIManager, which finds UIElements by name and shows or hides them; notifications go to the log.
using System.Collections.Generic;
using UnityEngine;

namespace DoozyUI
{
    public class UIManager : MonoBehaviour
    {
        private static readonly List<UIElement> _elements = new List<UIElement>();

        internal static void Register(UIElement element)
        {
            if (!_elements.Contains(element))
                _elements.Add(element);
        }

        internal static void Unregister(UIElement element)
        {
            _elements.Remove(element);
        }

        /// <summary>The UIElements (shown or hidden) whose elementName is elementName.</summary>
        public static List<UIElement> GetUiElements(string elementName)
        {
            _elements.RemoveAll(element => element == null);
            return _elements.FindAll(element => element.elementName == elementName);
        }

        public static void ShowUiElement(string elementName, bool instantAction = false)
        {
            foreach (UIElement element in GetUiElements(elementName))
                element.Show(instantAction);
        }

        public static void HideUiElement(string elementName, bool instantAction = false, bool shouldDisable = true)
        {
            foreach (UIElement element in GetUiElements(elementName))
                element.Hide(instantAction, shouldDisable);
        }

        /// <summary>
        /// This only writes a log line: no notification UI is built or shown, unlike DoozyUI, which
        /// displays a notification.
        /// </summary>
        public static void ShowNotification(string notificationName, float lifetime, bool addToNotificationQueue, string title, string message)
        {
            Debug.Log("DoozyUI notification " + notificationName + " (" + lifetime + " s" + (addToNotificationQueue ? ", queued" : "") + "): " + title + " | " + message);
        }
    }
}
