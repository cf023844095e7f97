/*
 * Drives one shopper through the market as a state machine. Each handled status in
 * PeopleModel.eStatus maps to a state object that shares this controller's model, view and
 * MarketSystem. Callers such as PeopleSystem change state through the named Go/Enter methods, and
 * all of these pass through EnterStatus, which closes the old state, stores the new status on the
 * model and opens the new one. Each frame Tick hands the time to the current state and then to the
 * view. Initialize must run before any status change, because the state table is built there.
 */
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.VIP;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.People
{

    public class PeopleController
    {
        /// <summary>
        /// Zenject factory that builds a controller from a model and a view; Zenject supplies the
        /// remaining constructor arguments from the container.
        /// </summary>
        public class Factory : Zenject.Factory<PeopleModel, PeopleView, PeopleController> { }

        MarketSystem _marketSystem;

        PeopleModel _model;
        PeopleView _view;
        PeopleSystem _peopleSystem;
        VIPSystem _vipSystem;
        /// <summary>
        /// One state object per handled status, built in Initialize; statuses that are not keys
        /// here, such as EXIT_BRIDGE or WAY_TO_WC, cannot be entered.
        /// </summary>
        Dictionary<PeopleModel.eStatus, PeopleStateBase> _states;
        /// <summary>
        /// The active state object; it stays null until the first EnterStatus call, so until then
        /// Tick only updates the view.
        /// </summary>
        private PeopleStateBase _lastStatus;


        public Vector3 WorldPosition => _view.VisualWorldPosition;

        public GameObject VisualObject => _view.VisualObject;

        /// <summary>
        /// True while the person is in the shopping flow, from the waiting zone through checkout;
        /// PeopleSystem uses it to count shoppers and to sum their cash. Any status not listed
        /// falls to the default branch, logs an error and counts as not purchasing.
        /// </summary>
        public bool IsPurchasingInMarket
        {
            get
            {
                switch (_model.status)
                {
                    case PeopleModel.eStatus.PARKING:
                    case PeopleModel.eStatus.WAY_TO_PARKING:
                    case PeopleModel.eStatus.EXIT:
                    case PeopleModel.eStatus.VIP_PATH:
                    case PeopleModel.eStatus.NONE:
                        return false;
                    case PeopleModel.eStatus.WAITING:
                    case PeopleModel.eStatus.WAY_TO_SHOP_QUEUE:
                    case PeopleModel.eStatus.WAY_TO_EMPLOYEE:
                    case PeopleModel.eStatus.WAY_TO_CHECKOUT:
                    case PeopleModel.eStatus.CHECKOUT:
                        return true;
                    default:
                        Debug.LogError("IsPurchasingInMarket not defined for the status " + _model.status);
                        return false;
                }
            }
        }




        public PeopleController(MarketSystem marketSystem, PeopleModel model, PeopleView view, PeopleSystem peopleSystem, VIPSystem vipSystem)
        {
            _marketSystem = marketSystem;
            _model = model;
            _view = view;
            _peopleSystem = peopleSystem;
            _vipSystem = vipSystem;
        }

        /// <summary>
        /// Builds the ten state objects once, so each keeps its own fields (timers, flags) between
        /// visits and resets them in its Enter. The view is initialized with the same model that
        /// the states write to.
        /// </summary>
        public void Initialize()
        {
            _states = new Dictionary<PeopleModel.eStatus, PeopleStateBase>()
            {
                 {
                     PeopleModel.eStatus.WAITING,
                     new PeopleStateWaiting(_model,_view,_marketSystem)
                 },
                  {
                     PeopleModel.eStatus.WAY_TO_SHOP_QUEUE,
                     new PeopleStateWayToShop(_model,_view,_marketSystem)
                 },
                 {
                     PeopleModel.eStatus.WAY_TO_EMPLOYEE,
                     new PeopleStateWayToEmployee(_model,_view,_marketSystem)
                 },
                  {
                     PeopleModel.eStatus.WAY_TO_CHECKOUT,
                     new PeopleStateWayToCheckout(_model,_view,_marketSystem)
                 },
                 {
                     PeopleModel.eStatus.CHECKOUT,
                     new PeopleStateCheckout(_model,_view,_marketSystem)
                 },
                 {
                     PeopleModel.eStatus.WAY_TO_PARKING,
                     new PeopleStateWayToParking(_model,_view,_marketSystem)
                 },
                  {
                     PeopleModel.eStatus.EXIT,
                     new PeopleStateExit(_model,_view,_marketSystem, _peopleSystem)
                 },
                  {
                     PeopleModel.eStatus.NONE,
                     new PeopleStateBase(_model,_view,_marketSystem)
                 },
                  {
                     PeopleModel.eStatus.PARKING,
                     new PeopleStateParking(_model,_view,_marketSystem)
                 },
                   {
                     PeopleModel.eStatus.VIP_PATH,
                     new PeopleStateMoveVIP(_model,_view,_marketSystem,_vipSystem)
                 }
            };

            _view.Initialize(_model);
        }

        /// <summary>
        /// Extends the next waiting-zone stay beyond the configured maximum; PeopleStateWaiting
        /// clears it on Exit, so it applies to one stay only.
        /// </summary>
        public void SetExtraTimeInWaitingZone(float extraTimeInWaitingZone)
        {
            _model.extraTimeForNextWaitInZone = extraTimeInWaitingZone;
        }

        /// <summary>
        /// Links the person to the car and its slot before spawning the visual; the car reference
        /// later feeds parkingSlot in the model and the return notice in PeopleStateExit.
        /// </summary>
        public void EnablePerson(int parkingSlotIndex, CarController car)
        {
            _model.car = car;
            car.AssociateWithParkingSlot(parkingSlotIndex);
            _view.SpawnPerson();
        }

        /// <summary>
        /// Car arrivals walk to the market sidewalk and only then register with
        /// MarketSystem.EnterToMarket; the status is left unchanged here.
        /// </summary>
        public void StartFromCar(int parkingSlotIndex, CarController car)
        {
            EnablePerson(parkingSlotIndex, car);
            _view.GoToMarketSidewalk(() =>
            {
                _marketSystem.EnterToMarket(_model.id);
            });
        }

        /// <summary>
        /// Bus arrivals have no car, so parkingSlot reports CarModel.NO_PARKING_SLOT_INDEX and
        /// PeopleStateExit skips the car notice.
        /// </summary>
        public void StartFromBus(Vector3 point)
        {
            _model.car = null;
            _view.SpawnAt(point);
            _view.GoFromBusToMarket(() =>
            {
                _marketSystem.EnterToMarket(_model.id);
            });
        }

        /// <summary>
        /// Shows the angry feedback and heads out through WAY_TO_PARKING rather than going straight
        /// to EXIT.
        /// </summary>
        public void ExitMarketAngry()
        {
            _view.Angry();
            GoToExit();
        }

        public int GetId()
        {
            return _model.id;
        }

        /// <summary>
        /// Reports the view's arrival flag for whatever target was set last, whichever state set
        /// it.
        /// </summary>
        public bool InCheckoutPosition()
        {
            return _view.TargetReached;

        }

        /// <summary>
        /// visitedZonesORed is a bitmask and zoneId is used as a flag value. With mask 5 (bits 0
        /// and 2), zone 4 reports true and zone 2 reports false.
        /// </summary>
        public bool HasVisited(int zoneId)
        {
            return (_model.visitedZonesORed & zoneId) > 0;
        }

        /// <summary>
        /// For a zone not yet marked, XOR sets its bits; for example, mask 1 with zoneId 4 becomes
        /// 5. totalVisitedZones, which PeopleSystem compares with the available zones, grows by one
        /// on each call.
        /// </summary>
        public void MarkHasVisited(int zoneId)
        {
            _model.visitedZonesORed = _model.visitedZonesORed ^ zoneId;
            _model.totalVisitedZones++;
        }

        /// <summary>
        /// Returns the GameObject so PeopleSystem can hand it back to the pool after the view is
        /// disposed.
        /// </summary>
        public GameObject Dispose()
        {
            _view.Dispose();
            return _view.gameObject;
        }

        /// <summary>
        /// The state's Tick runs before the view's Tick each frame; with no state entered yet, only
        /// the view advances.
        /// </summary>
        public void Tick(float deltaTime)
        {
            if (_lastStatus != null)
                _lastStatus.Tick(deltaTime);

            if (_view != null)
                _view.Tick(deltaTime);
        }

        public int GetZonesVisited()
        {
            return _model.totalVisitedZones;
        }

        /// <summary>
        /// ExitMarket enters EXIT for the final walk out. GoToExit instead enters WAY_TO_PARKING,
        /// whose state later calls MarketSystem.ExitMarket.
        /// </summary>
        internal void ExitMarket()
        {
            EnterStatus(PeopleModel.eStatus.EXIT);
        }

        internal void GoToExit()
        {
            EnterStatus(PeopleModel.eStatus.WAY_TO_PARKING);
        }


        internal void GoToCheckout()
        {
            EnterStatus(PeopleModel.eStatus.WAY_TO_CHECKOUT);
        }

        public void GoToWaitingZone()
        {
            EnterStatus(PeopleModel.eStatus.WAITING);
        }

        public void EnterParking()
        {
            EnterStatus(PeopleModel.eStatus.PARKING);
        }

        public void EnterNoneState()
        {
            EnterStatus(PeopleModel.eStatus.NONE);
        }

        public double GetValue()
        {
            return _model.accumulatedCash;
        }

        /// <summary>
        /// The checkout must be stored before the status change, because PeopleStateCheckout.Enter
        /// reads it to find the queue slot.
        /// </summary>
        public void EnterCheckout(CheckoutController checkoutController)
        {
            _model.checkoutController = checkoutController;
            EnterStatus(PeopleModel.eStatus.CHECKOUT);
        }

        /// <summary>
        /// Moves without a status change; the current state keeps running and may set its own
        /// target later.
        /// </summary>
        public void SetPositionTarget(Vector3 targetPosition)
        {
            _model.targetPosition = targetPosition;
            _view.MoveToTargetPosition();
        }

        public PeopleModel GetModel()
        {
            return _model;
        }

        /// <summary>
        /// Walks to the employee; PeopleStateWayToEmployee calls CustomerArrived on arrival.
        /// </summary>
        public void ComeToEmployee(
            EmployeeController employeeController,
            Vector3 generatorPosition)
        {
            _model.targetEmployee = employeeController;
            _model.targetPosition = generatorPosition;
            EnterStatus(PeopleModel.eStatus.WAY_TO_EMPLOYEE);
        }

        /// <summary>
        /// Places the person at the generator at once instead of walking there. The facing
        /// direction is computed from the old position before the teleport, because afterwards the
        /// difference would be zero. PeopleStateWayToEmployee.Enter then checks IsInTargetPosition
        /// and can notify the employee immediately.
        /// </summary>
        public void SetOnEmployee(
            EmployeeController employeeController,
            Vector3 generatorPosition)
        {
            _model.targetEmployee = employeeController;
            _model.targetPosition = generatorPosition;

                var meToEmployee = generatorPosition - _view.transform.position; 
                meToEmployee.y = 0; // Mantiene el vector en el plano horizontal
                meToEmployee.Normalize(); // Normaliza el vector para obtener la dirección

                _view.transform.forward =  meToEmployee;

            _view.TeleportToPosition(generatorPosition);
        
            EnterStatus(PeopleModel.eStatus.WAY_TO_EMPLOYEE);
        }

        /// <summary>
        /// Teleports to the checkout point, then issues a move to the same point without changing
        /// status.
        /// </summary>
        public void SetOnCheckout(Vector3 generatorPosition)
        {
            _model.targetPosition = generatorPosition;
            _view.TeleportToPosition(generatorPosition);
            _view.MoveToTargetPosition();
        }

        /// <summary>
        /// Target and generator are stored first, because PeopleStateWayToShop.Enter only starts a
        /// move to the model's target.
        /// </summary>
        public void ComeToShop(
            GeneratorController generator,  
            Vector3 queuePosition)
        {   
            _model.targetPosition = queuePosition;
            _model.targetZone =generator;
            EnterStatus(PeopleModel.eStatus.WAY_TO_SHOP_QUEUE);
        }

        /// <summary>
        /// True only while in WAY_TO_SHOP_QUEUE and after that state has seen the view reach its
        /// target. The cast relies on the table entry for that status being a PeopleStateWayToShop.
        /// </summary>
        public bool IsArrivedToShopQueue()
        {
            return _model.status == PeopleModel.eStatus.WAY_TO_SHOP_QUEUE &&
                ((PeopleStateWayToShop)_states[PeopleModel.eStatus.WAY_TO_SHOP_QUEUE]).informedZone;
        }

        /// <summary>
        /// Leaving a zone returns the person to WAITING, whose Enter picks a new random waiting
        /// position.
        /// </summary>
        public void ExitFromZone()
        {
            EnterStatus(PeopleModel.eStatus.WAITING);
        }

        /// <summary>
        /// Order matters: the old state's Exit runs before the model status changes, and Enter runs
        /// after it, so Enter sees the new status. A status missing from the table throws
        /// KeyNotFoundException, and a call before Initialize fails on the null table. Entering the
        /// current status again runs Exit and Enter on the same object, which resets its timers.
        /// </summary>
        protected void EnterStatus(PeopleModel.eStatus newStatus)
        {
            if(_lastStatus != null)
                _lastStatus.Exit();
            _model.status = newStatus;
            _lastStatus = _states[_model.status];
            _lastStatus.Enter();
        }

        /// <summary>
        /// accumulatedCash is what GetValue, the VIP money path and the checkout feedback read.
        /// </summary>
        public void AddValue(double v)
        {

            _model.accumulatedCash += v;
        }



        /// <summary>
        /// Only shows feedback; the accumulated cash is not changed here.
        /// </summary>
        public void PayInCheckout(double money)
        {
            _view.ShowPayInCheckoutFeedback(money);
        }

        public void GoToCheckoutAngry()
        {
            _view.ShowGoToCheckoutAngry();
        }

        /// <summary>
        /// Snaps to whatever target is stored in the model, then starts the move to it, without a
        /// status change.
        /// </summary>
        public void TeleportToWaitZone()
        {
            
            _view.TeleportToPosition(_model.targetPosition);
            _view.MoveToTargetPosition();
        }
    }
}
