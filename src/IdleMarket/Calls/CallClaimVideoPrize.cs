using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    /// <summary>
    /// Claims the prize of a watched video. The reply carries the player with its new
    /// video_reward_time, from which the wait for the next prize is counted.
    /// </summary>
    public class CallClaimVideoPrize : CallBase
    {
        [Inject] public CoreServerSettings serverSettings;
        [Inject(Id = "localplayer")] public UserModel player;

        [Inject]
        public void OnInject()
        {
            AddParameter("session", serverSettings.session);
            command = "/Video/ClaimPrize";
        }

        public class Factory : CallCreator<CallClaimVideoPrize>
        {
        }
    }
}
