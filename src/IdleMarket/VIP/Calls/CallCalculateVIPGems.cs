/*
 * Server call that adds the session parameter and sets its command once Zenject injection
 * finishes; on success, VIPSystem reads prizeGems from it as the VIP gems amount.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.VIP.Calls
{
    public class CallCalculateVIPGems : CallBase
    {
        [Inject] public CoreServerSettings serverSettings;
        public int prizeGems;

        public class Factory : CallCreator<CallCalculateVIPGems>
        {
        }

        [Inject]
        public void OnInject()
        {
            AddParameter("session", serverSettings.session);
            command = "/User/DroneKill";
        }
    }
}
