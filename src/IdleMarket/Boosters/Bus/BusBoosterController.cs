/*
 * Drives one bus booster through its trip. GoToMarket moves the view along the entry path. On
 * arrival a horn plays and the bus's clients are released one at a time through a DOTween
 * sequence, after which LeaveMarket moves the bus along the exit path. When that move ends,
 * OnLeavesMap fires and Dispose asks the owning system to destroy the bus by its model Id. BindTo
 * must run before GoToMarket, because both the path move and the spawning read View and Model.
 */
using System;

using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.People;
using Zaltanix.Core.Game.Audio;

using DG.Tweening;

using UnityEngine;
using Random = UnityEngine.Random;

namespace Zaltanix.IdleMarket.Boosters.Bus
{
    public class BusBoosterController : IDisposable
    {
        public BusBoosterModel Model { get; private set; }
        public BusBoosterView View { get; private set; }

        public Action OnLeavesMap;

        protected BusBoosterSystem BusSystem { get; private set; }

        private AudioSystem _audioSystem;



        public BusBoosterController(BusBoosterSystem busSystem, AudioSystem audioSystem)
        {
            this.BusSystem = busSystem;
            this._audioSystem = audioSystem;
        }



        public void BindTo(BusBoosterModel model, BusBoosterView view)
        {
            BindToModel(model);
            BindToView(view);
        }

        public void BindToModel(BusBoosterModel model)
        {
            this.Model = model;
        }

        public void BindToView(BusBoosterView view)
        {
            this.View = view;
        }



        public void GoToMarket()
        {
            Vector3[] path = BusSystem.CreatePathForBusEntry();

            View.MoveThroughPath(path, OnBusReachesMarket);
        }

        private void OnBusReachesMarket()
        {
            _audioSystem.Play("bus_horn");
            // Clients appear at random points in a 4-by-4 square centred 3 units behind the bus
            // along negative z, spread over 2.5 seconds, and the bus leaves once the last one is
            // spawned.
            SpawnPeople(View.VisualPoint - Vector3.forward * 3f, 2f, 2.5f, OnClientsSpawnFinished);
        }

        public void SpawnPeople(Vector3 centerPoint, float range, float duration = 1.0f, Action onFinished = null)
        {
            // Spacing between clients: for example, 5 clients over 2.5 s gives 0.5 s, so spawns
            // land at 0.5, 1.0 ... 2.5 s. With zero clients the loop appends nothing and only the
            // final callback remains.
            var ts = duration / Model.PeopleInsideCount;
            Sequence seq = DG.Tweening.DOTween.Sequence();
            for(int i = 0; i < Model.PeopleInsideCount; i++)
            {
                // Declared inside the loop so each queued callback captures its own position
                // rather than the last one drawn.
                float x = centerPoint.x + Random.Range(-range, range);
                float y = centerPoint.y;
                float z = centerPoint.z + Random.Range(-range, range);

                seq.AppendInterval(ts);
                seq.AppendCallback(() => {
                    this.SpawnPerson(new Vector3(x, y, z));
                });
            }
            seq.AppendCallback(() =>
                {
                    onFinished?.Invoke();
                }
            );
        }

        private void SpawnPerson(Vector3 point)
        {
            PeopleController controller = BusSystem.CreateClient();
            controller.SetExtraTimeInWaitingZone(MarketConfigurationStaticModel.maxTimeInWaitingZone * 2.0f);
            controller.StartFromBus(point);
        }

        private void OnClientsSpawnFinished()
        {
            LeaveMarket();
        }






        public void LeaveMarket(Action onFinished = null)
        {
            Vector3[] path = BusSystem.CreatePathForBusExit();

            View.MoveThroughPath(path, () =>
                {
                    OnLeaveMarketFinished();
                    onFinished?.Invoke();
                }
            );
        }





        /// <summary>
        /// OnLeavesMap runs before Dispose so the system clears its active flag while the bus is
        /// still registered.
        /// </summary>
        private void OnLeaveMarketFinished()
        {
            OnLeavesMap?.Invoke();
            Dispose();
        }



        public void Dispose()
        {
            BusSystem.Destroy(Model.Id);
        }
    }
}
