/*
 * An empty marker component. An item dropped on an object carrying it is deleted from the
 * inventory.
 */
using UnityEngine;

namespace zaltanix.game.ui
{
	public class RemoveItemSlotWidget : MonoBehaviour
	{
	
	}
}
