/*
 * Server call used when a VIP gems reward is claimed: after Zenject injects the server settings,
 * OnInject adds the session parameter and sets the command path.
 */
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.VIP.Calls
{
    public class CallVIPGemsClaim : CallBase
    {
        [Inject] public CoreServerSettings serverSettings;
        [Inject(Id = "localplayer")] public UserModel player;

        public class Factory : CallCreator<CallVIPGemsClaim>
        {
        }

        [Inject]
        public void OnInject()
        {
            AddParameter("session", serverSettings.session);
            command = "/User/DroneClaim";
        }
    }
}
