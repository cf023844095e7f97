/*
 * Startup task that signs the user in to the platform's social authentication system and, once the
 * game server reports a login, links that social account to the user. The task completes whether
 * sign-in succeeds or fails, so startup never waits on it. Linking happens later, on the first
 * LoginOkEvent after a successful sign-in. Two stored flags decide whether to prompt: a user who
 * has authenticated before is signed in again, and anyone else is prompted only while
 * HasTriedAuthentication is unset.
 */
using Zaltanix.Core.Game.Authentication;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.corebase.user;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zenject;

namespace zaltanix.game
{
    public class TaskAuthenticate : Task
    {
		[Inject] IAuthenticationSystem _authenticateSystem;

        [Inject] UserModel _userModel;

        [Inject] CallFactory _callFactory;

        [Inject] IMessageBusGlobalSubscriber _messageBus;
        
        [Inject] protected CoreServerSettings serverSettings;

        protected override void DoStart()
        {
            // With social linking turned off in the server settings, no sign-in is attempted at
            // all.
            if (serverSettings.AvoidSocialLinking)
            {
                Complete();
                return;
            }
            if(PlayerPrefsX.GetBool("HasBeenAuthenticated", false) && !_authenticateSystem.IsAuthenticated())
            {
                _authenticateSystem.Authenticate(OnAuthenticateSuccess, OnAuthenticateFailed);
            }
            else if(!PlayerPrefsX.GetBool("HasTriedAuthentication", false))
            {
                // The flag is set before the attempt, so a sign-in that is cancelled or never
                // answered still counts as tried and is not retried on later starts.
                PlayerPrefsX.SetBool("HasTriedAuthentication", true);
                _authenticateSystem.Authenticate(OnAuthenticateSuccess, OnAuthenticateFailed);
            }
            else
            {
                Complete();
            }
        }

        private void OnAuthenticateSuccess(string info)
        {
            // Linking needs the server's user id, which is known only after login, so that step
            // waits for LoginOkEvent.
            _messageBus.Subscribe<LoginOkEvent>(OnLoginOk);

            Complete();
        }

        private void OnAuthenticateFailed(string info)
        {
            Complete();
        }

        void OnLoginOk(IMessageBusEvent message)
        {
            // Unsubscribing first means linking runs for a single login event only.
            _messageBus.UnSubscribe<LoginOkEvent>(OnLoginOk);

            if (!_userModel.IsUserModelLinked)
            {
                var callCheckLink = _callFactory.Create<CallCheckLink>();

                if (!_authenticateSystem.IsAuthenticated())
                    return;

                callCheckLink.id = _authenticateSystem.GetUserId();
                // The existing link is only checked here; the second callback, which reads the
                // error code, creates the link when the server reports that none exists for this
                // social id.
                callCheckLink.Call(reply =>
                    {

                    },
                    reply =>
                    {
                        if (reply.errorCode == ErrorCodes.SocialNetworkLinkDoesNotExist)
                        {
                            var callLink = _callFactory.Create<CallUpdateLink>();
                            callLink.idUser = _userModel.id_user;
                            callLink.id = _authenticateSystem.GetUserId();
                            callLink.socialNetwork = _authenticateSystem.SocialNetworkName;

                            callLink.Call(linkReply =>
                                {

                                },
                                linkReply =>
                                {
                                    
                                });
                        }
                    });
            }
        }
	}
}
