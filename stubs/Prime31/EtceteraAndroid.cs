// Stand-in for Prime31 Etcetera (Android native dialogs): alerts go to the log; a host or test answers one with EtceteraAndroidManager.alertButtonClicked.
using System;
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void showAlert(string title, string message, string positiveButton)
        {
            Debug.Log("EtceteraAndroid.showAlert: " + title + " | " + message + " | [" + positiveButton + "]");
        }

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            Debug.Log("EtceteraAndroid.showAlert: " + title + " | " + message + " | [" + positiveButton + "] [" + negativeButton + "]");
        }
    }

    public static class EtceteraAndroidManager
    {
        /// <summary>Raised with the text of the button the player pressed on an alert.</summary>
        public static event Action<string> alertButtonClickedEvent;

        /// <summary>The device's answer to an alert: the player pressed the button with this text.</summary>
        public static void alertButtonClicked(string button)
        {
            Debug.Log("EtceteraAndroid alert button: " + button);
            if (alertButtonClickedEvent != null)
                alertButtonClickedEvent(button);
        }
    }
}
