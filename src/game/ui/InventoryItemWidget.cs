/*
 * Drives one draggable item icon inside an inventory grid. Pointer-down records where on the icon
 * it was grabbed. Dragging lifts the icon under the inventory's shared drag layer and makes it
 * ignore raycasts, so the drop can see what lies beneath. At drag end the icon lands in a slot, is
 * deleted over a removal slot, or snaps back. Any slot change is first validated by the item
 * system through MoveOrSwap, and the widgets are updated only when that returns
 * ErrorCodes.ItemsNone.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using TMPro;

using zaltanix.core;
using zaltanix.corebase;

namespace zaltanix.game.ui
{
	public class InventoryItemWidget : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IDragHandler, IEndDragHandler
	{
		public Image icon;
		public TMP_Text quantityLabel;

		private RectTransform _rectTransform;
		private CanvasGroup _canvasGroup;
		private Vector2 _pointerOffset;
		private GameObject _oldSlot;
		private InventoryWidget _inventoryWidget;

		public Item item {get; private set;}
		public InventorySlotWidget slot {get; private set;}


		/// <summary>
		/// The same object needs a RectTransform and a CanvasGroup, because dragging moves the
		/// first and toggles raycasts on the second.
		/// </summary>
		void Awake()
		{
			_rectTransform = GetComponent<RectTransform>();
			_canvasGroup = GetComponent<CanvasGroup>();
		}

		/// <summary>
		/// Clears the item and owner references, so after re-enabling, SetInventoryWidget and
		/// SetItem must run again before any click, refresh or drag, or those handlers hit null.
		/// </summary>
		void OnDisable()
		{
			item = null;
			_inventoryWidget = null;
		}

		public void Enable()
		{
			gameObject.SetActive(true);
		}

		public void Disable()
		{
			item = null;
			gameObject.SetActive(false);
		}

		public void SetItem(Item newItem)
		{
			item = newItem;
			Refresh();
		}

		public void SetInventoryWidget(InventoryWidget inventoryWidget)
		{
			_inventoryWidget = inventoryWidget;
		}

		/// <summary>
		/// Assigning a slot always snaps the widget back into that slot's transform.
		/// </summary>
		public void SetSlot(InventorySlotWidget newSlot)
		{
			slot = newSlot;
			ResetPosition();
		}

		/// <summary>
		/// Needs a non-null item, since it reads the quantity from the item's data.
		/// </summary>
		public void Refresh()
		{
			quantityLabel.text = item.Data.quantity.ToString();
		}

        /// <summary>
        /// Only a left click opens the shared info panel, which then shows this widget's item.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            //clic derecho = 1, izquierdo = 0

            if(eventData.button == PointerEventData.InputButton.Left)
            {
                ItemInfoWidget infoWidget = _inventoryWidget.itemInfoWidget;
                infoWidget.SetItem(item);
                infoWidget.Enable();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				// Stores the grab point in the icon's own local space. OnDrag subtracts it so the
				// spot that was pressed stays under the cursor.
				RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, eventData.position, eventData.pressEventCamera, out _pointerOffset);
				_oldSlot = transform.parent.gameObject;
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (_rectTransform == null) return;

			if (eventData.button == PointerEventData.InputButton.Left)
			{
				_rectTransform.SetAsLastSibling();
				// le cambiamos el padre y lo ponemos prioritario
				transform.SetParent(_inventoryWidget.draggingItemTransform);
				// dejamos de recibir raycasts.
				_canvasGroup.blocksRaycasts = false;
				// lo movemos de acuerdo a la posición del mouse
				// el mouse puede moverse fuera del área del inventario,
				// por lo que hay que usar el rectangulo de ese RectTransform.
				Vector2 newPosition;
				// The target position is computed in the drag layer's rectangle, so it stays valid
				// outside the inventory area. For example, if the grab offset is (10,-5) and the
				// mouse maps to (200,100), the icon is placed at (190,105). If the conversion
				// fails, the icon keeps its last position.
				if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_inventoryWidget.draggingItemTransform, Input.mousePosition, eventData.pressEventCamera, out newPosition))
				{
					_rectTransform.localPosition = newPosition - _pointerOffset;
				}
			}
		}

		/// <summary>
		/// Dropping over a slot that accepts the item moves or swaps it. Dropping over a
		/// RemoveItemSlotWidget deletes it. Anything else returns the icon to its current slot.
		/// </summary>
		public void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				// lo hacemos receptivo a raycasts.
				_canvasGroup.blocksRaycasts = true;
				
				InventorySlotWidget newSlot = null;

				if (eventData.pointerEnter != null)
				{
					newSlot = eventData.pointerEnter.GetComponent<InventorySlotWidget>();
					// dragged over a slot
					if (newSlot != null && newSlot.CanStoreItem(item))
					{
						TrySwapItems(newSlot);
					}
					// dragged over a removal slot
					else if (eventData.pointerEnter.GetComponent<RemoveItemSlotWidget>() != null)
					{
						RemoveItem();
					}
					// dragged trough nowhere
					else
					{
						ResetPosition();
					}
				}
				else
				{
					ResetPosition();
				}
			}
		}

		/// <summary>
		/// With an occupied target, the item system is asked to swap and the two slots then
		/// exchange widgets. With an empty target, it is asked to move and this widget is handed to
		/// the new slot. On any nonzero error code it logs and snaps back.
		/// </summary>
		void TrySwapItems(InventorySlotWidget newSlot)
		{
			Item draggedItem = item;

			if (newSlot.itemWidget != null)
			{
				Item itemInCell = newSlot.itemWidget.item;
				// Dropping the icon back on its own slot finds the same item there and just resets
				// its position.
				if (draggedItem.Equals(itemInCell))
				{
					ResetPosition();
					return;
				}

				// testeo el swap.
				string slotId1 = slot.inventoryWidget.inventory.Id;
				string slotId2 = newSlot.inventoryWidget.inventory.Id;
				int errorCode = _inventoryWidget.itemSystem.MoveOrSwap(slotId1, slot.slotId, slotId2, newSlot.slotId);
				if (errorCode != ErrorCodes.ItemsNone)
				{
					Debug.LogError("errorCode: " + errorCode);
					ResetPosition();
					return;
				}
				slot.SwapItems(newSlot);
				return;
			}

			// testeo el movimiento.
			string fromSlotId = slot.inventoryWidget.inventory.Id;
			string toSlotId = newSlot.inventoryWidget.inventory.Id;
			int errorCode2 = _inventoryWidget.itemSystem.MoveOrSwap(fromSlotId, slot.slotId, toSlotId, newSlot.slotId);
			if (errorCode2 != ErrorCodes.ItemsNone)
			{
				Debug.LogError("errorCode: " + errorCode2);
				ResetPosition();
				return;
			}
			// SetItem on the new slot also calls SetSlot on this widget, which reparents it into
			// that slot.
			newSlot.SetItem(this);
			slot.SetItem(null);
		}
		
		void RemoveItem()
		{
			string slotId = slot.inventoryWidget.inventory.Id;
			// Removes the whole stack, item.Quantity units, from the item system. The slot is then
			// emptied and the widget is destroyed.
			_inventoryWidget.itemSystem.Remove(slotId, slot.slotId, item.Quantity);
			slot.SetItem(null);
			Free();
		}
		
		/// <summary>
		/// Requires a slot. Scale is reset because reparenting from the drag layer can leave a
		/// different local scale.
		/// </summary>
		public void ResetPosition()
		{
            _rectTransform.SetParent(slot.transform);
			_rectTransform.localScale = Vector3.one;
			_rectTransform.localPosition = Vector3.zero;
		}

		/// <summary>
		/// Unity destroys the object at the end of the frame, so the widget is still reachable
		/// during the rest of this call.
		/// </summary>
		public void Free()
		{
			Destroy(gameObject);
		}
	
	}
}
