/*
 * Shows a DoozyUI quick notification when it receives the game event named Notification; every
 * other event string is ignored.
 */
using DoozyUI;
using UnityEngine;
using Zenject;

namespace zaltanix.game.ui
{
    public class UINotificationController : MonoBehaviour
    {
        public void OnGameEvent(string gameEvent)
        {
            if (gameEvent == "Notification")
            {
                UIManager.ShowNotification("Notification", 5, true, "", "Quick notification \n 5 seconds lifetime");
            }
        }
    }
}
