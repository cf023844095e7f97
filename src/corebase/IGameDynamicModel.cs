/*
 * Every collection property lists ids, and a Get method of the same kind returns the model behind
 * one id. Inventories and progress can also be looked up by template id. The main character and
 * the inbox take no id. Only items and the two chest kinds have Remove methods.
 */
using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.coreserver.friends;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Model.Statistics;

namespace zaltanix.corebase
{
	/// <summary>
	/// What the server keeps for the user (the "dynamicData" of its replies), by id.
	/// </summary>
	public interface IGameDynamicModel
	{
		IEnumerable<string> Buildings { get; }
		IEnumerable<string> Items { get; }
		IEnumerable<string> Inventories { get; }
		IEnumerable<string> Characters { get; }
		IEnumerable<string> Players { get; }
		IEnumerable<string> IncrementalSales { get; }
		IEnumerable<string> PlayerChests { get; }
		IEnumerable<string> FreeChests { get; }
		IEnumerable<string> Sales { get; }
		IEnumerable<string> Quests { get; }
		IEnumerable<string> QuestGroups { get; }
		IEnumerable<string> Friends { get; }

		/// <summary>
		/// The id passed to each Get method is one listed by the collection of the same kind.
		/// </summary>
		BuildingDynamicModel GetBuilding(string id);
		ItemDynamicModel GetItem(string id);
		void RemoveItem(string id);
		InventoryDynamicModel GetInventory(string id);
		/// <summary>
		/// Looks up by the inventory's template id, not its instance id, unlike GetInventory.
		/// </summary>
		InventoryDynamicModel GetInventoryByTemplateId(string templateId);
		CharacterDynamicModel GetCharacter(string id);
		/// <summary>
		/// Takes no id, unlike GetCharacter, so it serves callers that hold no character id.
		/// </summary>
		CharacterDynamicModel GetMainCharacter();
		PlayerDynamicModel GetPlayer(string id);
		IncrementalSaleDynamicModel GetIncrementalSale(string id);
		ChestDynamicModel GetPlayerChest(string id);
		ChestDynamicModel GetFreeChest(string id);
		void RemovePlayerChest(string id);
		void RemoveFreeChest(string id);
		StatisticsDynamicModel GetStatistic(string id);
		/// <summary>
		/// Progress has a lookup by template id only, and no collection of ids.
		/// </summary>
		ProgressDynamicModel GetProgressByTemplateId(string templateId);
		/// <summary>
		/// The inbox is a single model, so it takes no id.
		/// </summary>
		InBoxModel GetInbox();
		SaleDynamicModel GetSale(string id);
		QuestDynamicModel GetQuest(string id);
		QuestGroupDynamicModel GetQuestGroup(string id);
		FriendModel GetFriend(string id);
	}
}
