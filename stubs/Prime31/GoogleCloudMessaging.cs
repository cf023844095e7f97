// Stand-in for Prime31 Google Cloud Messaging (Android push registration): register answers, on the next frame, with a token made for this run.
using System;
using UnityEngine;

namespace Prime31
{
    public static class GoogleCloudMessaging
    {
        public static void register(string gcmSenderId)
        {
            Debug.Log("GoogleCloudMessaging.register: " + gcmSenderId);
            GoogleCloudMessagingManager.Answer("stand-in-" + gcmSenderId + "-" + Guid.NewGuid().ToString("N"));
        }
    }

    /// <summary>Raises the registration events; a hidden object answers on the frame after register.</summary>
    public class GoogleCloudMessagingManager : MonoBehaviour
    {
        public static event Action<string> registrationSucceededEvent;
        public static event Action<string> registrationFailedEvent;

        private string _pendingToken;

        internal static void Answer(string token)
        {
            var gameObject = new GameObject("[GoogleCloudMessagingManager]");
            DontDestroyOnLoad(gameObject);
            gameObject.AddComponent<GoogleCloudMessagingManager>()._pendingToken = token;
        }

        private void Update()
        {
            string token = _pendingToken;
            _pendingToken = null;
            Destroy(gameObject);
            if (token != null && registrationSucceededEvent != null)
                registrationSucceededEvent(token);
        }
    }
}
