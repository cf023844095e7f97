/*
 * Holds the per-person data shared by PeopleController, its state objects and the view: id,
 * current status, collected cash, VIP reward settings, the visited-zone bitmask and the current
 * targets. The parking properties read through the linked car and fall back to defaults when there
 * is no car.
 */
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Generators;
using UnityEngine;

namespace Zaltanix.IdleMarket.People
{
    public class PeopleModel
    {
        /// <summary>
        /// Only ten of these statuses have state objects in PeopleController; the others cannot be
        /// entered there.
        /// </summary>
        public enum eStatus
        {
            PARKING,
            WAITING,
            WAY_TO_SHOP_QUEUE,
            WAY_TO_EMPLOYEE,
            WAY_TO_CHECKOUT,
            CHECKOUT,
            WAY_TO_PARKING,
            EXIT,
           EXIT_BRIDGE,
            VIP_PATH,
            WAY_TO_BUY_TICKETS,
            BUYING_TICKETS,
            WAY_TO_WC,
            WAITING_WC,
            NONE
        }
        public enum RewardType
        {
            None,
            Money,
            Gems,
            MoneyFromMissingGems
        }

        public int id;
        public eStatus status;
        public double accumulatedCash;
        public float extraTimeForNextWaitInZone;
        public RewardType reward;
        public bool isVIP;
        public int rewardVIPGems;
        public float rewardVIPMoneyMultiplier;
        /// <summary>
        /// Falls back to CarModel.NO_PARKING_SLOT_INDEX for people without a car, such as bus
        /// arrivals.
        /// </summary>
        public int parkingSlot
        {
            get
            {
                if (car == null)
                    return CarModel.NO_PARKING_SLOT_INDEX;
                return car.Model.parkingSlotIndex;
            }
        }
        public bool IsCarParkedUnderground
        {
            get
            {
                if (car == null)
                    return false;
                return car.Model.IsParkingSlotUnderground;
            }
        }
        public bool HasCarParkingSlotAssigned
        {
            get
            {
                if (car == null)
                    return false;
                return car.Model.HasParkingSlot;
            }
        }

        /// <summary>
        /// Bitmask with one flag per zoneId; totalVisitedZones counts MarkHasVisited calls
        /// separately.
        /// </summary>
        public int visitedZonesORed;
        public int totalVisitedZones;

        public EmployeeController targetEmployee;
        /// <summary>
        /// Written by the controller and the states before each MoveToTargetPosition call.
        /// </summary>
        public Vector3 targetPosition;
        public GeneratorController targetZone;
        public CheckoutController checkoutController;
        public CarController car;
        public bool walkingOut;
        public bool hasArrivedToZone;
        public bool targetReached;
    }
}
