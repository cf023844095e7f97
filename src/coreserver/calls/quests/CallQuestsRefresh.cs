/*
 * Requests "/Quests/Refresh" with only the session as a parameter. The session comes from the
 * constructor argument, since injected fields are not yet filled then.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.json;

namespace zaltanix.coreserver.calls.quests
{
    public class CallQuestsRefresh : CallBase
    {
        [Zenject.Inject(Id = "localplayer" )]
        public UserModel player;
        [Zenject.Inject(Id = "localplayer" )]
        public IGameDynamicModel dynamicData;
        
        [Zenject.Inject]
        public CallQuestsRefresh( CoreServerSettings settings)
        {
            command = "/Quests/Refresh";
            AddParameter("session",settings.session);
        }
        // Factory
        public class Factory : CallCreator<CallQuestsRefresh>{}
    }
}
