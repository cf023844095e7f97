using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    /// <summary>
    /// Claims the rewards of the in-app purchases that the server has checked and not yet given.
    /// The reply carries the player's resources and dynamic data.
    /// </summary>
    public class CallClaimInapp : CallBase
    {
        [Inject] public CoreServerSettings serverSettings;
        [Inject(Id = "localplayer")] public UserModel player;
        [Inject(Id = "localplayer")] public IGameDynamicModel dynamicData;

        [Inject]
        public void OnInject()
        {
            AddParameter("session", serverSettings.session);
            command = "Buy/ClaimInApp";
        }

        public class Factory : CallCreator<CallClaimInapp>
        {
        }
    }
}
