using System;
using Zaltanix.Core.Game.Authentication;
using UnityEngine;

namespace zaltanix.authentication
{
    /// <summary>
    /// Sign-in with Google Play through the platform's social API (Social.localUser). A success is
    /// remembered (PlayerPrefsX "HasBeenAuthenticated"), so later starts sign in again.
    /// </summary>
    public class AndroidAuthenticationSystem : IAuthenticationSystem
    {
        public string SocialNetworkName
        {
            get { return "GOOGLE_PLAY"; }
        }

        public bool IsAuthenticated()
        {
            return Social.localUser.authenticated;
        }

        public void Authenticate(Action<string> onSuccess, Action<string> onFailure)
        {
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    PlayerPrefsX.SetBool("HasBeenAuthenticated", true);
                    onSuccess?.Invoke(Social.localUser.id);
                }
                else
                {
                    onFailure?.Invoke("not signed in");
                }
            });
        }

        public string GetUserId()
        {
            return Social.localUser.id;
        }
    }
}
