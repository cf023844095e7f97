/*
 * Holds the gacha prizes of a quest claim. The list starts empty, so it is not null unless
 * something replaces it.
 */
using zaltanix.core.helpers;
using zaltanix.coreserver.calls.gachas;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.json;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.coreserver.calls.quests
{
    public class QuestClaimCallData
    {
        [Zenject.Inject] protected IJsonSystem _jsonSystem;

        public List<GachaPrizesModel> gacha = new List<GachaPrizesModel>();
    }
}
