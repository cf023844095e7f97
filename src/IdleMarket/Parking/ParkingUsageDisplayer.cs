/*
 * Shows how many parking spaces look free on a TextMeshPro label: Refresh takes the visually
 * available surface slots, adds the visually available underground slots when the shown model has
 * underground parking, and formats the total with N0 group separators.
 */
using Zaltanix.IdleMarket.UI;
using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    public class ParkingUsageDisplayer : DisplayerBase<ParkingVisualModel>
    {
        [SerializeField] private TMPro.TextMeshPro _label = null;

        public int Counter
        {
            get;
            private set;
        }

        protected override void ShowInternal(ParkingVisualModel element)
        {
        }

        public override void Refresh()
        {
            int surfaceSlots = model.VisuallyAvailableSurfaceSlots;
            if (model.UndergroundParking != null)
            {
                int undergroundSlots = model.VisuallyAvailableUndergroundSlotsCount;
                surfaceSlots += undergroundSlots;
            }

            _label.text = surfaceSlots.ToString("N0");
        }
    }
}
