/*
 * Claims an inbox message through "/InBox/Claim", identified by message_id, under the session
 * given at construction. The prizes list is declared here but never assigned in this class.
 */
using zaltanix.core.helpers;
using zaltanix.coreserver.calls.gachas;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.json;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.coreserver.calls.inbox
{
    public class CallInBoxClaim : CallBase
    {
        [Zenject.Inject(Id = "localplayer" )]
        public UserModel player;
        [Zenject.Inject(Id = "localplayer" )]
        public IGameDynamicModel dynamicData;

        public string MessageId{
            set{ AddParameter("message_id", value);}
        }

        public List<GachaPrizesModel> prizes;

        /// <summary>
        /// Constructor injection passes the settings in directly, because injected fields are not
        /// yet set during construction.
        /// </summary>
        [Zenject.Inject]
        public CallInBoxClaim( CoreServerSettings settings)
        {
            command = "/InBox/Claim";
            AddParameter("session",settings.session);
        }
        // Factory
        public class Factory : CallCreator<CallInBoxClaim>{}
    }
}
