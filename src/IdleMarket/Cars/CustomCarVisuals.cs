/*
 * Attaches a CarSystem.Visuals value to a GameObject, drawn by Odin's TableList attribute in the
 * Inspector.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zaltanix.IdleMarket.Cars
{
    public class CustomCarVisuals : MonoBehaviour
    {
        [TableList]
        public CarSystem.Visuals CarVisuals;
    }
}
