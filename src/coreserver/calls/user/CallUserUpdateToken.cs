/*
 * Sends a device token and language to "User/UpdateToken". The user id, session and platform are
 * added at construction, so they reflect the kernel player and settings at the moment this object
 * is created.
 */
using zaltanix.corebase.user;
using zaltanix.kernel;

namespace zaltanix.coreserver.calls.user
{
    public class CallUserUpdateToken : CallBase
    {
        public string session;

        public string token
        {
            set { callParameters.Add("token", value); }
        }

        public string language
        {
            set { callParameters.Add("language", value); }
        }

        [Zenject.Inject]
        public CallUserUpdateToken(Kernel kernel, CoreServerSettings serverSettings)
        {
            this.command = "User/UpdateToken";
            this.callParameters.Add("id_user", kernel.player.id_user);
            this.callParameters.Add("session", serverSettings.session);
            // The platform is always sent as the fixed string "ANDROID".
            this.callParameters.Add("platform", "ANDROID");
        }

        //Factory
        public class Factory : CallCreator<CallUserUpdateToken> { }
    }
}
