/*
 * One cell of an inventory grid. It knows its index and owning inventory widget, and holds at most
 * one item widget. Setting an item pushes the owner and this slot into that widget, which
 * repositions it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using zaltanix.corebase;
using zaltanix.core;

namespace zaltanix.game.ui
{
	public class InventorySlotWidget : MonoBehaviour
	{
		public InventoryItemWidget itemWidget;

		public InventoryWidget	inventoryWidget {get; private set;}
		public int slotId {get; private set;}

		public void Enable()
		{
			gameObject.SetActive(true);
		}

		public void Disable()
		{
			gameObject.SetActive(false);
			// A disabled slot gets index -1 and no owner. It is only detached from its item
			// widget, not destroyed.
			SetSlotData(null, -1);
			SetItem(null);
		}

		public void SetSlotData(InventoryWidget newInventoryWidget, int newSlotIndex)
		{
			inventoryWidget = newInventoryWidget;
			slotId = newSlotIndex;
			if (itemWidget != null)
			{
				itemWidget.SetInventoryWidget(inventoryWidget);
			}
		}

		public void SetItem(InventoryItemWidget newItem)
		{
			itemWidget = newItem;
			if (itemWidget != null)
			{
				itemWidget.SetInventoryWidget(inventoryWidget);
				itemWidget.SetSlot(this);
			}
		}

		/// <summary>
		/// The temporary copy is needed because the first SetItem overwrites this slot's widget
		/// before the other slot receives it.
		/// </summary>
		public void SwapItems(InventorySlotWidget otherSlot)
		{
			InventoryItemWidget tempItem = itemWidget;
			SetItem(otherSlot.itemWidget);
			otherSlot.SetItem(tempItem);
		}

		/// <summary>
		/// Validation goes to the inventory model, so it needs an owner, which is null after
		/// Disable.
		/// </summary>
		public bool CanStoreItem(Item item)
		{
			return inventoryWidget.inventory.IsValidSlot(slotId, item);
		}
	}
}
