/*
 * Creates, ticks and removes the game's cars, keeping every live controller in a dictionary keyed
 * by a sequential id. Normal cars get a model, a pooled view with random visuals and a controller
 * from the factory, while VIP cars come from the VIP system. Removal takes two steps: DeleteCar
 * only queues an id, and ProcessDeletedCars disposes and removes it. This keeps the dictionary
 * unchanged while Tick, ParkAllCars or DeleteAll loop over it.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.VIP;
using UnityEngine;
using Zenject;
using Zaltanix.IdleMarket.Market;
using System.Linq;
using System;

namespace Zaltanix.IdleMarket.Cars
{
    public class CarSystem : MonoBehaviour
    {

        [Inject(Id = "gameplay")] private GameObjectPool _gameplayPool;

        [Inject] private CarController.Factory _carFactory;
        [Inject] private CarVIPController.Factory _carVIPFactory;
        [Inject] protected VIPSystem VIPSystem { get; private set; }
        [Inject] protected MarketSystem MarketSystem { get; private set; }
        protected int IdCounter { get; private set; }
        /// <summary>
        /// Counts controllers reporting IsCarParked, walking every active car on each read.
        /// </summary>
        public int CarsParkedCount
        {
            get
            {
                int carParkedCount = 0;
                foreach (var carInfo in _activeCars.Values)
                {
                    if (carInfo.IsCarParked) { carParkedCount++; }
                }
                return carParkedCount;
            }
        }
        public bool CanSpawnVIPCar { get { return VIPSystem.CanSpawnVIPCar; } }

        /// <summary>
        /// Cars queued in _carsToDelete stay here, and keep ticking, until ProcessDeletedCars runs.
        /// </summary>
        Dictionary<int, CarController> _activeCars = new Dictionary<int, CarController>();
        List<int> _carsToDelete = new List<int>();

        public void Init()
        {
            IdCounter = 0;
        }

        public CarController CreateNormalCar()
        {
            // Post-increment: after Init the first car gets 0 and the next 1; VIP cars share this
            // counter, so ids differ across both kinds until Init resets it.
            int id = IdCounter++;
            var model = new CarModel(id);
            var carView = CreateNormalCarView();
            var newController = _carFactory.Create(model, carView);
             _activeCars.Add(model.id, newController);
            return newController;
        }

        public CarVIPController CreateVipCar()
        {
            int id = IdCounter++;
            CarVIPController vipController = VIPSystem.CreateCar(id);
            _activeCars.Add(vipController.Model.id, vipController);
            return vipController;
        }


        public void DeleteCar (int carId)
        {
            // Unknown ids and ids already queued are ignored, so repeated calls queue a car only
            // once.
            if (!_activeCars.ContainsKey(carId) || _carsToDelete.Contains(carId)) { return; }
            _carsToDelete.Add(carId);
        }

        public void DeleteAll ()
        {
            // Looping over Keys works here because DeleteCar only adds to the pending list; the
            // dictionary changes later, in ProcessDeletedCars.
            foreach (var carId in _activeCars.Keys)
            {
                DeleteCar(carId);
            }
            ProcessDeletedCars();
        }

        public void ProcessDeletedCars ()
        {
            // Each pass takes the oldest queued id. An id that is no longer active is just
            // dropped, but the VIP system is still told about VIP ids.
            while (_carsToDelete.Count > 0)
            {
                var carId = _carsToDelete.First();
                if (_activeCars.ContainsKey(carId))
                {
                    _activeCars[carId].Dispose();
                    _activeCars.Remove(carId);
                }
                _carsToDelete.RemoveAt(0);
                if (VIPSystem.IsVIPCar(carId))
                {
                    VIPSystem.RemoveCar(carId);
                }
            }
        }

        public void ParkAllCars ()
        {
            foreach (var car in _activeCars.Values)
            {
                car.ForcePark();
            }
        }

        public void Tick(float deltaTime)
        {
            foreach (var carControler in _activeCars.Values)
            {
                carControler.Tick(deltaTime);
            }
        }

        private CarView CreateNormalCarView()
        {
            CarView carView = _gameplayPool.getObject("CarView").GetComponent<CarView>();
            RandomizeVisuals(carView);
            return carView;
        }

        private CarVIPView CreateVIPCarView()
        {
            CarVIPView vipCarView = _gameplayPool.getObject("CarVIPView").GetComponent<CarVIPView>();
            return vipCarView;
        }

        public void RandomizeVisuals(CarView carView)
        {
            // Market-wide visuals take precedence, and with none configured the view falls back to
            // its own list; three entries give index 0, 1 or 2.
            CarSystem.Visuals visuals = MarketSystem.View.CarVisuals;
            if (visuals.Cars != null && visuals.Cars.Length != 0)
            {
                int selectedIndex = UnityEngine.Random.Range(0, visuals.Cars.Length);
                CarMovementView.VisualSetup carSetup = visuals.Cars[selectedIndex];
                carView.SetVisuals(carSetup);
            }
            else
            {
                carView.RandomizeVisuals();
            }
        }

        #region Structures

        [Serializable]
        public struct Visuals
        {
            public CarMovementView.VisualSetup[] Cars;
        }

        #endregion
    }
}
