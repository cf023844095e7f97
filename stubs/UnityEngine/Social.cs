// Stand-in for UnityEngine (Unity engine): Social, the platform's game-services front (no one is signed in here).
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social.ReportProgress(" + achievementID + ", " + progress + "): not signed in");
            callback?.Invoke(false);
        }
    }
}
