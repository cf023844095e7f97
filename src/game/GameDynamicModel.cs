/*
 * Closes the generic dynamic game model over this game's concrete per-player types: player,
 * characters, items, buildings, inventory, progress, quests and quest groups, statistics, inbox,
 * sales, incremental sales, friends and suggested friends. The class adds no members, so all
 * behavior comes from the generic base.
 */
using zaltanix.corebase;
using zaltanix.core.model.character;
using zaltanix.buildings;
using zaltanix.coreserver.friends;
using zaltanix.frameworks.advertisement;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Model.Statistics;
using Zaltanix.Core.Game.Base.Model.Progress;

namespace Zaltanix.Game
{
    public class GameDynamicModel : GameDynamicModel<
            PlayerDynamicModel,
            CharacterDynamicModel,
            ItemDynamicModel,
            BuildingDynamicModel,
            InventoryDynamicModel,
            ProgressDynamicModel,
            QuestDynamicModel,
            QuestGroupDynamicModel,
            StatisticsDynamicModel,
            InBoxModel,
            SaleDynamicModel,
            IncrementalSaleDynamicModel,
            FriendModel,
            SuggestedFriendsModel
        >{}
}
