/*
 * Requests "/InBox/Refresh" with only the session as a parameter. The session is taken from the
 * constructor argument, since field injection has not happened yet at that point.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.json;

namespace zaltanix.coreserver.calls.inbox
{
    public class CallInBoxRefresh : CallBase
    {
        [Zenject.Inject(Id = "localplayer" )]
        public UserModel player;
        [Zenject.Inject(Id = "localplayer" )]
        public IGameDynamicModel dynamicData;
        
        [Zenject.Inject]
        public CallInBoxRefresh( CoreServerSettings settings)
        {
            command = "/InBox/Refresh";
            AddParameter("session",settings.session);
        }
        // Factory
        public class Factory : CallCreator<CallInBoxRefresh>{}
    }
}
