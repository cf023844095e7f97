/*
 * Closes the generic static game model over this game's definition types, from in-app and in-game
 * products, resources, characters, leveling, items and buildings to configuration, gacha spins,
 * bundles, arenas, quests and quest groups; it adds nothing of its own.
 */
using UnityEngine;

using zaltanix.resources;
using zaltanix.corebase;
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.frameworks.advertisement;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Arenas;

namespace Zaltanix.Game
{
	public class GameStaticModel : GameStaticModel<
			InAppStaticModel,
			InGameStaticModel,
			ResourceStaticModel,
			CharacterStaticModel,                
			LevelingStaticModel,
			ItemStaticModel,
			BuildingStaticModel,
			InventoryStaticModel,
			ConfigurationStaticModel,
			GachaSpinStaticModel,
			BundleModel,
			ArenaStaticModel,
			QuestStaticModel,
			QuestGroupStaticModel
		>{}
}
