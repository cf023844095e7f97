/*
 * Deletes an inbox message by message_id through "/InBox/Delete", using the session from the
 * settings passed to the constructor. The injected player and dynamic model are held but not used
 * here.
 */
using zaltanix.core.helpers;
using zaltanix.coreserver.calls.gachas;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.json;
using Newtonsoft.Json;
using UnityEngine;

namespace zaltanix.coreserver.calls.inbox
{
    public class CallInBoxDelete : CallBase
    {
        [Zenject.Inject(Id = "localplayer" )]
        public UserModel player;
        [Zenject.Inject(Id = "localplayer" )]
        public IGameDynamicModel dynamicData;

        public string MessageId{
            set{ AddParameter("message_id", value);}
        }

        [Zenject.Inject]
        public CallInBoxDelete( CoreServerSettings settings)
        {
            command = "/InBox/Delete";
            AddParameter("session",settings.session);
        }
        // Factory
        public class Factory : CallCreator<CallInBoxDelete>{}
    }
}
