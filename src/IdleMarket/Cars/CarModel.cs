/*
 * Holds one car's state: its id, passengers, slot indices and travel phase, with derived flags for
 * parking status.
 */
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Parking;
using System.Collections.Generic;

namespace Zaltanix.IdleMarket.Cars
{
    public class CarModel
    {
        public int id;

        public bool isVIP = false;

        /// <summary>
        /// Slot-index sentinels: -1 means underground and -2 means no slot, so an underground car
        /// still reports HasParkingSlot as true.
        /// </summary>
        public const int PARKING_SLOT_UNDERGROUND = -1;
        public const int NO_PARKING_SLOT_INDEX = -2;
        public const int PARKING_BUS_STOP = 1000;

        public bool IsParkingSlotUnderground => parkingSlotIndex == PARKING_SLOT_UNDERGROUND;
        public bool HasParkingSlot => parkingSlotIndex != NO_PARKING_SLOT_INDEX;

        public CarView Owner { get; set; }

        /// <summary>
        /// For example, id 7 gives the string Car_7.
        /// </summary>
        public string Id => "Car_" + id;
        public bool IsParked => TravelPhase == CarMovementView.Phase.Parked || TravelPhase == CarMovementView.Phase.ParkedUnderground;

        public bool IsParkedFacingRight { get; set; }
        public bool IsParkedFacingLeft { get; set; }

        public ParkingSlot UsedSlot { get; set; }

        public CarMovementView.Phase TravelPhase { get; set; }

        public int QueueSlotIndex { get; set; }

        public List<PeopleController> peopleInside = new List<PeopleController>();

        public int parkingSlotIndex = NO_PARKING_SLOT_INDEX;
        public int undergroundParkingSlotIndex = NO_PARKING_SLOT_INDEX;

        /// <summary>
        /// The controller compares this with peopleInside.Count to decide when the car may leave.
        /// </summary>
        public int returnedPeopleCount = 0;

        public CarModel(int id)
        {
            this.id = id;
        }
    }
}
