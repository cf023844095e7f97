/*
 * Opens the device mail client with a support message. The support button's handler builds a
 * mailto URI with a URL-escaped subject and body. The body starts with blank lines for the player
 * to write in, then a separator. After that come the injected local player's id and nick, the
 * platform, the device model and the app version.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

using zaltanix.corebase.user;
using Zaltanix.IdleMarket.UI.Buttons;
using UnityEngine.Networking;

namespace Zaltanix.IdleMarket.UI.Popups
{
    public class FAQPopup : MarketPopup
    {
        #region Fields

        [SerializeField] private MarketButton _supportButton;
        
        /// <summary>
        /// Zenject fills this from the binding registered under the id "localplayer"; the click
        /// handler reads Id and nick from it.
        /// </summary>
        [Inject(Id = "localplayer")]
        private UserModel _userModel;

        #endregion

        #region Methods

        protected override void SubscribeToEventsInternal()
        {
            _supportButton.onClick.AddListener(OnSupportButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _supportButton.onClick.RemoveListener(OnSupportButtonClicked);
        }

        private void OnSupportButtonClicked()
        {
            string mailto = "support@studio.example";	
            string subject = EscapeURL("Idle Super Market Tycoon, support");
            string body = EscapeURL("\n \n \n \n\n-----------------------------------------------------\nUser id: " +
                                    _userModel.Id + "\n Nick: " + _userModel.nick + "\n Platform: " + Application.platform + "\n Device: " +
                                      SystemInfo.deviceModel + "\n Version: " + Application.version);
            
            Application.OpenURL("mailto:" + mailto + "?subject=" + subject + "&body=" + body);
        }

        /// <summary>
        /// UnityWebRequest.EscapeURL turns spaces into '+', which percent-decoding in a mailto URI
        /// does not read as a space. Each '+' is therefore swapped for %20. A literal plus is
        /// already encoded as %2B, so only spaces are affected.
        /// </summary>
        private string EscapeURL(string url)
        {
            return UnityWebRequest.EscapeURL(url).Replace("+","%20");
        }
        
        #endregion
    }
}
