// Stand-in for UnityEngine (Unity engine): Social, the platform's game-services front (no one is signed in here).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social.ReportProgress(" + achievementID + ", " + progress + "): not signed in");
            callback?.Invoke(false);
        }

        // The user of the device: signing in answers false (not signed in).
        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public string id
            {
                get { return ""; }
            }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social.localUser.Authenticate: not signed in");
                callback?.Invoke(false);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }
}
