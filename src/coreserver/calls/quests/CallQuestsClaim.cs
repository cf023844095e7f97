/*
 * Claims a quest reward through "/Quests/Claim", sending quest_group and quest_id under the
 * session passed to the constructor. questGachaReward holds a QuestClaimCallData with a list of
 * gacha prizes.
 */
using zaltanix.core.helpers;
using zaltanix.coreserver.calls.gachas;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.json;
using Newtonsoft.Json;
using UnityEngine;

namespace zaltanix.coreserver.calls.quests
{
    public class CallQuestsClaim : CallBase
    {
        [Zenject.Inject(Id = "localplayer" )]
        public UserModel player;
        [Zenject.Inject(Id = "localplayer" )]
        public IGameDynamicModel dynamicData;
        /// <summary>
        /// Marking it JsonProperty lets Newtonsoft.Json assign the value through the private
        /// setter.
        /// </summary>
        [JsonProperty]
        public QuestClaimCallData questGachaReward { get; private set;}

        public string QuestGroup{
            set{ AddParameter("quest_group", value);}
        }
        public string QuestId{
            set{ AddParameter("quest_id", value);}
        }

        [Zenject.Inject]
        public CallQuestsClaim( CoreServerSettings settings)
        {
            command = "/Quests/Claim";
            AddParameter("session",settings.session);
        }
        // Factory
        public class Factory : CallCreator<CallQuestsClaim>{}
    }
}
