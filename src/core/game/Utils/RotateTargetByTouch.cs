/*
 * Spins the target around its own up axis while dragging: a 10 pixel rightward drag turns it by
 * -10 degrees.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zaltanix.Core.Game.Utils
{
    public class RotateTargetByTouch : MonoBehaviour, IDragHandler
    {
        public GameObject target;

        public void OnDrag(PointerEventData eventData)
        {
            target.transform.Rotate(Vector3.up * -eventData.delta.x, Space.Self);
        }
    }
}
