/*
 * Keeps a push notification token registered with the game server. After injection it listens for
 * a login event and for an explicit token request. On login it asks again only when no confirmed
 * token is stored and the app version has changed since the last request. A request records the
 * version, registers with Google Cloud Messaging and uploads any id it receives. PlayerPrefs holds
 * the shared state between runs: the last accepted token and the version of the last request.
 */
using System;
using System.Collections;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.kernel;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Prime31;
using UnityEngine;
using Zenject;
using Zaltanix.Extension;

namespace zaltanix.game.remotepush
{
    /// <summary>
    /// Carries no data; publishing it on the bus runs RequestPermission.
    /// </summary>
    public class EventRequestToken : IMessageBusEvent { }

    public class PushTokenRRequestService : MonoBehaviour {

        /// <summary>
        /// PlayerPrefs key for the last token the server accepted; it is deleted when an upload
        /// fails, so an empty value means no confirmed token.
        /// </summary>
        private string LAST_TOKEN_KEY = "last_token";
        /// <summary>
        /// PlayerPrefs key for the APP_VERSION at which a token was last requested, stored as a
        /// float.
        /// </summary>
        private string LAST_TOKEN_VERSION = "last_token_version";

        [Inject] private IMessageBusGlobalSubscriber _messageBus;
        [Inject] private CallFactory _callCreator;
        [Inject] private GameSettings _gameSettings;

        [Inject]
        private void OnInject()
        {
            _messageBus.Subscribe<LoginOkEvent>(RequestIfChangedVersionRequestToken);
            _messageBus.Subscribe<EventRequestToken>(RequestPermission);
        }

        public void RequestIfChangedVersionRequestToken(IMessageBusEvent eventData)
        {
            Debug.Log("#push# Test if is neccesary claim token at login...");

            var lastTokenString = PlayerPrefs.GetString(LAST_TOKEN_KEY, "");
            // Defaults to the current version, so a device that never requested a token reads as
            // matching and is not prompted here.
            var lastVersionRequest = PlayerPrefs.GetFloat(LAST_TOKEN_VERSION, _gameSettings.APP_VERSION);

            // Example: a token was requested at version 1.0, the upload failed and the key was
            // deleted, and the app is now 1.1; the token is empty and 1.0 differs from 1.1, so the
            // request runs again.
            if (lastTokenString == "" && lastVersionRequest != _gameSettings.APP_VERSION)
            {
                Debug.Log("#push# Not token but already demanded, demanding again...");
                RequestPermission(new EventRequestToken());
                return;
            }

            Debug.Log("#push# Token not demanded");

        }

        private IEnumerator SendTokenToServer(string token) {
            var call = _callCreator.Create<CallUserUpdateToken>();
            call.language = Application.systemLanguage.ToString();
            call.token = token;

            // The first callback runs on success and stores the token; the second runs on failure
            // and removes it, so the next login check sees no token.
            call.Call((CallObject) => {

                PlayerPrefs.SetString(LAST_TOKEN_KEY, token);

            }, (CallObject) => {

                PlayerPrefs.DeleteKey(LAST_TOKEN_KEY);

            });

            yield break;
        }


        private void RequestPermission(IMessageBusEvent eventData) {
            Debug.Log("#push# Requesting token...");
            // The version is saved before registering, so a later login on a newer version can
            // tell that a token was asked for but never confirmed.
            PlayerPrefs.SetFloat(LAST_TOKEN_VERSION, _gameSettings.APP_VERSION);

            GoogleCloudMessagingManager.registrationSucceededEvent +=
                (string regId) => {
                    Debug.Log("TOKEN SENDTOKENTOSERVER");
                    StartCoroutine(SendTokenToServer(regId));

                    Debug.Log("TOKEN ------(" + regId + ")-------");
                };

            GoogleCloudMessagingManager.registrationFailedEvent +=
                (string regId) => {
                    Debug.Log("TOKEN FAIL");
                };

            Debug.Log("TOKEN PREREGISTER");
            // The outcome arrives through the two events subscribed above.
            GoogleCloudMessaging.register(_gameSettings.GOOGLE_SENDER_ID);
            Debug.Log("TOKEN POSTREGISTER");
        }
    }
}
