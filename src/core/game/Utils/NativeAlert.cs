/*
 * Shows native Android alerts through the Prime31 Etcetera plugin, with the texts for the
 * disconnection and quit prompts read from the "UI" localization table. The button callback is
 * attached to the plugin's shared click event and stays attached until ClearAlertCallback removes
 * it, so callers should remove it once handled. Otherwise each later alert click calls it again,
 * and showing two alerts with the same callback subscribes it twice.
 */
using System;
using Prime31;

namespace Zaltanix.Core.Game.Utils
{
	public class NativeAlert
	{
        public static void ShowDisconnectionAlert(Action<string> buttonCallback)
		{
            var title = Language.Get("UI_DISCONNECTION_ALERT_TITLE", "UI").ToString();
            var message = Language.Get("UI_DISCONNECTION_ALERT_MESSAGE", "UI").ToString();
            var button = Language.Get("UI_DISCONNECTION_ALERT_RETRY_BUTTON", "UI").ToString();
            
            ShowAlert(title, message, button, buttonCallback);
		}
        public static void ShowQuitAlert(Action<string> buttonCallback)
		{
            var title = Language.Get("UI_QUIT_ALERT_TITLE", "UI").ToString();
            var message = Language.Get("UI_QUIT_ALERT_MESSAGE", "UI").ToString();
            var positiveButton = Language.Get("UI_QUIT_ALERT_POSITIVE_BUTTON", "UI").ToString();
            var negativeButton = Language.Get("UI_QUIT_ALERT_NEGATIVE_BUTTON", "UI").ToString();
            
            ShowAlert(title, message, positiveButton, negativeButton, buttonCallback);
		}

		public static void ShowAlert(string alertTitle, string alertMessage, string alertButton, Action<string> buttonCallback)
		{
            UnityEngine.Debug.LogWarning("ShowAlert");
			// The callback joins a static event shared by every alert, so it is not tied to this
			// alert alone.
			EtceteraAndroidManager.alertButtonClickedEvent += buttonCallback;
			EtceteraAndroid.showAlert(alertTitle, alertMessage, alertButton);
		}

        public static void ShowAlert(string alertTitle, string alertMessage, string acceptButton, string cancelButton, Action<string> buttonCallback)
		{
            UnityEngine.Debug.LogWarning("ShowAlert");
			EtceteraAndroidManager.alertButtonClickedEvent += buttonCallback;
			EtceteraAndroid.showAlert(alertTitle, alertMessage, acceptButton, cancelButton);
		}

		public static void ClearAlertCallback(Action<string> buttonCallback)
		{
			EtceteraAndroidManager.alertButtonClickedEvent -= buttonCallback;
		}
	}
}
