/*
 * Drives one car through its parking trip. The constructor binds a CarView to a CarModel and
 * subscribes to the view's click and park callbacks, StartParking spawns the car, and Tick
 * advances a small state machine. After parking, a coroutine releases passengers one by one, and
 * each call to OnePeopleReturned counts one back. Once all are back, the car exits and asks
 * CarSystem to delete it. Parking-slot callbacks go to the market's parking controller, and
 * Dispose returns the view to the gameplay pool.
 */
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.Messaging;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Events;
using Zenject;

namespace Zaltanix.IdleMarket.Cars
{
    public class CarController
    {
        /// <summary>
        /// NONE and WAITING_TO_RETURN_PEOPLE are idle states: Tick only acts in GOING_TO_PARKING
        /// and EXITTING.
        /// </summary>
        protected enum eStatus
        {
            NONE,
            GOING_TO_PARKING,            
            WAITING_TO_RETURN_PEOPLE,
            EXITTING
        }

        /// <summary>
        /// Zenject factory that builds a controller from a model and a view.
        /// </summary>
        public class Factory : Factory<CarModel, CarView, CarController>
        {

        }

        [Inject(Id = "gameplay")] GameObjectPool _gameplayerObjectPool;
        [Inject] CarSystem _carSystem;
        [Inject] PeopleSystem _peopleSystem;
        [Inject] MarketSystem _marketSystem;

        [Inject] protected IMessageBus MessageBus { get; private set; }

        public CarModel Model { get; private set; }
        public CarView View { get; private set; }

        public bool IsCarParked => View.IsCarParked;

        protected eStatus Status;

        /// <summary>
        /// Set by StartParking from View.EnterParking; when false, the car and its passengers are
        /// deleted once parking finishes and nobody is released.
        /// </summary>
        bool hasParking = false;

        public CarController(CarModel model, CarView view)
        {
            Model = model;
            View = view;
            Status = eStatus.NONE;

            View.Initialize(Model);

            View.OnClicked = OnClickedEvent;
            View.OnParkInSlotFinished = OnParkInSlotFinished;
            View.OnParkOutOfSlotFinised = OnParkOutOfSlotFinished;
        }

        public void AssociateWithParkingSlot(int parkingSlotIndex)
        {
            Model.parkingSlotIndex = parkingSlotIndex;
        }

        public void BreakParkingSlotAssociation()
        {
            Model.parkingSlotIndex = CarModel.NO_PARKING_SLOT_INDEX;
        }

        public void StartParking()
        {
            Status = eStatus.GOING_TO_PARKING;

            View.SpawnCar();

            hasParking = View.EnterParking();
        }

        public void Dispose()
        {
            View.Dispose();

            // The view's GameObject goes back to the pool rather than being destroyed; nulling
            // Model afterwards is what makes SpawnPeople stop early.
            _gameplayerObjectPool.unloadObject(View.gameObject);

            View = null;
            Model = null;
        }

        public void ForcePark()
        {
            View.ForcePark();
        }

        /// <summary>
        /// Unlike ForcePark, this skips the passenger coroutine: every passenger is enabled at the
        /// slot immediately and the car waits for them to return.
        /// </summary>
        public void ForceParked()
        {
            View.ForcePark();
            Status = eStatus.WAITING_TO_RETURN_PEOPLE;
            foreach (PeopleController people in Model.peopleInside)
                people.EnablePerson(Model.parkingSlotIndex, this);
        }

        public void Tick(float deltaTime)
        {
            switch (Status)
            {
                case eStatus.GOING_TO_PARKING:
                    StateGoingToParking();
                    break;
                case eStatus.EXITTING:
                    StateExitting();
                    break;
            }
        }

        protected virtual void StateExitting()
        {
            if (View.hasArrivedToZone)
            {
                _carSystem.DeleteCar(Model.id);
                // Resetting to NONE stops Tick from calling DeleteCar again on later frames.
                Status = eStatus.NONE;
            }
        }

        protected virtual void StateGoingToParking()
        {
            if (View.IsParkingFinished())
            {
                if (hasParking)
                {
                    Status = eStatus.WAITING_TO_RETURN_PEOPLE;
                    // The coroutine runs on MarketSystem because this controller is not a
                    // MonoBehaviour.
                    _marketSystem.StartCoroutine(SpawnPeople());
                }
                else
                    PrepareDeleteCarAndPeople();
            }
        }

        private IEnumerator SpawnPeople()
        {
            foreach (PeopleController people in Model.peopleInside)
            {
                // Each passenger waits a random 0.2 to 0.8 seconds, so three passengers leave
                // within about 0.6 to 2.4 seconds in total.
                yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.8f));

                // Dispose nulls Model, so a car removed mid-release ends the loop here instead of
                // starting more passengers.
                if (people != null && Model != null)
                {
                    people.StartFromCar(Model.parkingSlotIndex, this);
                    MessageBus.Notify<PeopleSpawnedFromCarEvent>(new PeopleSpawnedFromCarEvent(people, this));
                }
                else
				    yield break;
            }
        }

        private void PrepareDeleteCarAndPeople()
        {
            _carSystem.DeleteCar(Model.id);

            foreach (PeopleController people in Model.peopleInside)
                _peopleSystem.DeletePeople(people.GetId());
        }

        public void AddPeople(PeopleController newPeople)
        {
            Model.peopleInside.Add(newPeople);
        }

        public void OnePeopleReturned()
        {
            Model.returnedPeopleCount++;

            // Example: with three passengers, the third return brings the count to 3, which meets
            // the list size and sends the car out.
            if (Model.returnedPeopleCount >= Model.peopleInside.Count)
                ExitParking();
        }

        public void ExitParking()
        {
            Status = eStatus.EXITTING;
            View.ExitParking();
        }

        /// <summary>
        /// Overridable click hook; it does nothing in this class.
        /// </summary>
        protected virtual void OnClickedEvent(CarView clickedCarView)
        {
            
        }

        #region Parking Callbacks

        private void OnParkInSlotFinished()
        {
            // Underground cars report only their underground slot index, while surface cars hand
            // over the whole model.
            if (Model.IsParkingSlotUnderground)
                _marketSystem.parkingController.OnCarEntersUndergroundParking(Model.undergroundParkingSlotIndex);
            else
                _marketSystem.parkingController.OnCarParkInSurfaceSlotFinished(Model);
        }

        private void OnParkOutOfSlotFinished()
        {
            if (Model.IsParkingSlotUnderground)
                _marketSystem.parkingController.OnCarLeavesUndergroundParking(Model.undergroundParkingSlotIndex);
            else
                _marketSystem.parkingController.OnCarStartsParkingOutOfSurfaceSlot(Model);
        }

        #endregion
    }
}
