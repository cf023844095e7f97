/*
 * Shows an Inventory model as a grid of slot widgets, each holding an item widget. SetInventory
 * must be called before Enable, because Enable ends in a refresh that reads inventory.Size. The
 * first Enable also resolves ItemSystem from the project container and adopts the slot children
 * already under slotsContainer. Every refresh then makes the slot count match the inventory size
 * and reuses or creates item widgets per slot.
 */
using System.Collections.Generic;

using UnityEngine;

using zaltanix.core;
using zaltanix.corebase;
using zaltanix.game.ui;
using Zenject;

namespace zaltanix.game.ui
{
	public class InventoryWidget : MonoBehaviour
	{
		public RectTransform draggingItemTransform;
		public Transform slotsContainer;
		public GameObject slotPrefab;
		public GameObject itemPrefab;
		public ItemInfoWidget itemInfoWidget;

		public List<InventorySlotWidget> slotWidgets {get; private set;}
		public Inventory inventory {get; private set;}
		public ItemSystem itemSystem {get; private set;}


		public void SetInventory(Inventory newInventory)
		{
			inventory = newInventory;
		}

		public void Enable()
		{
			gameObject.SetActive(true);

			// The null check makes setup run once. Every existing child of slotsContainer must
			// carry an InventorySlotWidget.
			if (slotWidgets == null)
			{
				var container = ProjectContext.Instance.Container;
				itemSystem = container.Resolve<ItemSystem>();
				int slotCount = slotsContainer.childCount;
				slotWidgets = new List<InventorySlotWidget>(slotCount);
				for (int i = 0; i < slotCount; ++i)
				{
					InventorySlotWidget slot = slotsContainer.GetChild(i).GetComponent<InventorySlotWidget>();
					slot.SetSlotData(this, i);
					slotWidgets.Add(slot);
				}
			}

			// ocultamos la info
			itemInfoWidget.Disable();

			Refresh();
		}
		
		public void Disable()
		{
			gameObject.SetActive(false);
		}

		
		public void Refresh()
		{
			RefreshSlots();
		}

		void RefreshSlots()
		{
			// ajustamos a la cantidad de slots en el inventario
			int slotCount = slotWidgets.Count;
			// Removes surplus slots from the end, along with their item widgets. For example, with
			// 6 slot widgets and a Size of 4, indices 5 and 4 are destroyed.
			for (int i = slotCount - 1; i >= inventory.Size; --i)
			{
				InventorySlotWidget slot = slotWidgets[i];
				if (slot.itemWidget != null)
				{
					GameObject.Destroy(slot.itemWidget.gameObject);
				}
				slot.Disable();
				GameObject.Destroy(slot.gameObject);
				slotWidgets.RemoveAt(i);
			}
			// creamos nuevos slots
			for (int i = slotCount; i < inventory.Size; ++i)
			{
				GameObject slotObject = GameObject.Instantiate(slotPrefab);
				InventorySlotWidget slot = slotObject.GetComponent<InventorySlotWidget>();
				Transform slotTransform = slot.transform;
				slotTransform.SetParent(slotsContainer);
				slotTransform.localScale = Vector3.one;
				slot.SetSlotData(this, i);
				slotWidgets.Add(slot);
			}
		 
			// insertamos los items
			for (int i = 0; i < inventory.Size; ++i)
			{
                InventorySlotWidget slot = slotWidgets[i];

				if (i >= inventory.Size || inventory.GetItemBySlotPosition(i) == null)
				{
					// no queda nigún item en este slot.
					if (slot.itemWidget != null)
					{
						// ya tenía un widget asociado, lo borramos.
						GameObject.Destroy(slot.itemWidget.gameObject);
					}
					// Clearing the slot after destroying its widget keeps the slot from pointing
					// at a destroyed object.
					slot.SetItem(null);
				}
				else
				{
					// ver si usaré un viejo widget o uno nuevo
                    Item item = inventory.GetItemBySlotPosition(i);
                    InventoryItemWidget itemWidget = null;
					// A slot that already holds a widget reuses it for the new item instead of
					// rebuilding it.
					if (slot.itemWidget == null)
					{
						// usar un widget nuevo
						itemWidget = GameObject.Instantiate(itemPrefab).GetComponent<InventoryItemWidget>();
                    }
					else
					{
						// usar el widget viejo
						itemWidget = slot.itemWidget;
					}
                    itemWidget.SetItem(item);
                    // A newly instantiated widget has no parent. SetItem on the slot calls
                    // SetSlot, which reparents it into the slot and zeroes its position.
                    slot.SetItem(itemWidget);
                }

                slot.Enable();
            }
		}
	}
}
