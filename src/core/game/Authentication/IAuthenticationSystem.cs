using System;

namespace Zaltanix.Core.Game.Authentication
{
    /// <summary>
    /// Sign-in with the platform's social network: Authenticate answers through one of its callbacks;
    /// once signed in, GetUserId is the user's id on that network.
    /// </summary>
    public interface IAuthenticationSystem
    {
        string SocialNetworkName { get; }
        bool IsAuthenticated();
        void Authenticate(Action<string> onSuccess, Action<string> onFailure);
        string GetUserId();
    }
}
