using System;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inventoryService;
using zaltanix.coreserver.controllers;
using Zaltanix.Core.Game.Base.Warehouses;
using UnityEngine;
using Zenject;

namespace zaltanix.corebase
{
	/// <summary>
	/// Moves, swaps and removes the items of the user's inventories: the change is checked and
	/// made on the local inventories at once (the answer is ErrorCodes.ItemsNone when it was made,
	/// else the reason), then sent to the game server's inventory service. A move into an occupied
	/// slot of another inventory swaps the two items.
	/// </summary>
	public class ItemSystem
	{
		[Inject] private IWarehouse<Inventory> _inventoryWarehouse;
		[Inject] private CallFactory _callFactory;
		[Inject] private ServerTimeController _serverTime;

		public int MoveOrSwap(string sourceInventoryId, int sourceSlot, string targetInventoryId, int targetSlot)
		{
			Inventory source = _inventoryWarehouse.Find(sourceInventoryId);
			Inventory target = _inventoryWarehouse.Find(targetInventoryId);
			if (source == null || target == null)
			{
				return ErrorCodes.InventoryInvalidInstanceId;
			}

			Item item = source.GetItemBySlotPosition(sourceSlot);
			if (item == null)
			{
				return ErrorCodes.ItemsSourceItemNotFound;
			}
			if (targetSlot < 0 || targetSlot >= target.Size || (source == target && sourceSlot == targetSlot))
			{
				return ErrorCodes.InventoryInvalidSlot;
			}

			Item other = target.GetItemBySlotPosition(targetSlot);
			if (!Fits(target, targetSlot, item) || (other != null && !Fits(source, sourceSlot, other)))
			{
				return ErrorCodes.InventoryInvalidItem;
			}

			source.SetOrRemoveSlot(sourceSlot, other != null ? other.Id : null);
			target.SetOrRemoveSlot(targetSlot, item.Id);

			InventoryCall call;
			if (source == target && other != null)
			{
				CallSwap swap = _callFactory.Create<CallSwap>();
				swap.SoruceSlotID = sourceSlot.ToString();
				swap.TargetSlotID = targetSlot.ToString();
				call = swap;
			}
			else
			{
				CallMove move = _callFactory.Create<CallMove>();
				move.SoruceSlotID = sourceSlot.ToString();
				move.TargetInventoryId = targetInventoryId;
				move.TargetSlotID = targetSlot.ToString();
				call = move;
			}
			Send(call, sourceInventoryId);

			return ErrorCodes.ItemsNone;
		}

		public void Remove(string inventoryId, int slot, int quantity)
		{
			Inventory inventory = _inventoryWarehouse.Find(inventoryId);
			Item item = inventory != null ? inventory.GetItemBySlotPosition(slot) : null;
			if (item == null)
			{
				Debug.LogWarning("#Item# no item to remove at slot " + slot + " of inventory " + inventoryId);
				return;
			}

			CallRemove call = _callFactory.Create<CallRemove>();
			call.ItemId = item.Id;
			call.Quantity = quantity;

			item.Quantity = Math.Max(item.Quantity - quantity, 0);
			if (item.Quantity == 0)
			{
				inventory.RemoveSlot(slot);
			}

			Send(call, inventoryId);
		}

		// a slot of category ALL takes any item; another one only the items of its category
		private static bool Fits(Inventory inventory, int slot, Item item)
		{
			ItemCategory category = inventory.CategoriesAllowed[slot];
			return category == ItemCategory.ALL || Array.IndexOf(item.Categories, category) >= 0;
		}

		private void Send(InventoryCall call, string inventoryId)
		{
			call.SourceInventoryId = inventoryId;
			call.Time = _serverTime.GetServerTimestamp();
			call.Call(null, failed => Debug.LogError("#Item# " + failed.command + " failed: " + failed.errorCode));
		}
	}
}
