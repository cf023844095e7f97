/*
 * Builds Character objects. It looks up each inventory id in the warehouse, skips ids that are not
 * found, keys the found inventories by their TemplateId, and passes them with the game's leveling
 * table to the Character constructor.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.core.model.character
{
	public class CharacterFactory : ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>
	{
		[Inject]
		private IGameStaticModel gameModel;

		[Inject]
		private IWarehouse<Inventory> inventoryWarehouse;
		
		public Character Create(CharacterStaticModel template, CharacterDynamicModel data)
		{
			Dictionary<string, Inventory> inventories = new Dictionary<string, Inventory>();

			foreach (string id in data.inventories)
			{
				Inventory inventory = inventoryWarehouse.Find(id);

				if (inventory != null)
				{
					// Two inventories that share a TemplateId make Add throw.
					inventories.Add(inventory.TemplateId, inventory);
				}
			}
			
			return new Character(template, data, gameModel.GetLeveling(), inventories);
		}
	}
}
