// Stand-in for Prime31 Etcetera (Android native dialogs): alerts go to the log and no button is ever pressed on them.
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
    }
}
