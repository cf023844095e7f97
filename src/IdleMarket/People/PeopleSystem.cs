/*
 * Owns every active person controller by id, creates normal and VIP clients, routes market
 * requests to the right controller and ticks them all each frame. Removal happens in two steps:
 * DeletePeople switches a person to NONE and queues the id, and ProcessDeletedPeople later tells
 * the market, returns the view to the gameplay pool and drops the controller. This keeps the
 * dictionary unchanged while Tick loops over it, since deletes start inside a person's Tick.
 */
using Zaltanix.IdleMarket.Localization;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.VIP;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.People
{

    public class PeopleSystem
    {

        /// <summary>
        /// Checked only in CreateNormalClient, against the active count plus the pending-deletion
        /// count.
        /// </summary>
        public readonly int MAX_SIMULATENOUS_PEOPLE = 1500;

        [Inject(Id = "gameplay")]
        private GameObjectPool _gameplayPool;
        [Inject] MarketSystem _marketSystem;


        [Inject] protected VIPSystem VIPSystem { get; private set; }

        /// <summary>
        /// Next id to hand out; it grows by one per created person, so ids are not reused.
        /// </summary>
        protected int IdCounter { get; private set; }

        private Dictionary<int, PeopleController> _activePeople;
        /// <summary>
        /// Ids waiting for ProcessDeletedPeople; duplicates are absorbed by the ContainsKey check
        /// there.
        /// </summary>
        private List<int> _peopleToDelete;


        /// <summary>
        /// Recomputed on every read by scanning all active people.
        /// </summary>
        public int PeoplePurchasingCount
        {
            get
            {
                int purchasing = 0;
                foreach (var people in _activePeople.Values)
                {
                    if (people.IsPurchasingInMarket)
                        purchasing++;
                }
                return purchasing;
            }
        }

        /// <summary>
        /// Restored controllers get pooled views but enter no status, so their state Tick does
        /// nothing until some status is entered. The counter ends one past the highest restored id;
        /// with ids 3 and 7 it becomes 8.
        /// </summary>
        public void Init()
        {
            IdCounter = 0;
            _activePeople = new Dictionary<int, PeopleController>();
            _peopleToDelete = new List<int>();
            var actualPeoples = _marketSystem.GetPeopleList();
            foreach (var m in actualPeoples)
            {
                var pView = GenerateNewPeopleView();
                var pController = new PeopleController(_marketSystem, m, pView, this, VIPSystem);
                pController.Initialize();
                _activePeople.Add(m.id, pController);
                if (m.id >= IdCounter)
                    IdCounter = m.id + 1;
            }
        }

        public PeopleController GetControllerFor(int v)
        {
            if (_activePeople.ContainsKey(v))
                return _activePeople[v];
            return null;
        }

        /// <summary>
        /// Returns null once the limit is reached, so callers must check the result.
        /// </summary>
        public PeopleController CreateNormalClient()
        {
            if (_activePeople.Count + _peopleToDelete.Count >= MAX_SIMULATENOUS_PEOPLE)
            {
                Debug.LogWarning("Ignoring create people. Limit reached. Active: " + _activePeople.Count + " To delete: "+_peopleToDelete.Count + " Limit: "+ MAX_SIMULATENOUS_PEOPLE);
                return null;
            }

            int id = IdCounter;
            IdCounter++;
            var m = new PeopleModel() { id = id };
            var v = GenerateNewPeopleView();
            var c = new PeopleController(_marketSystem, m, v, this, VIPSystem);
            c.Initialize();
            _activePeople.Add(id, c);
            return c;
        }

        /// <summary>
        /// Takes the next id like a normal client, but the controller comes from
        /// VIPSystem.CreatePerson.
        /// </summary>
        public PeopleController CreateVIPClient()
        {
            int id = IdCounter;
            IdCounter++;
            var c = VIPSystem.CreatePerson(id);
            _activePeople.Add(id, c);
            return c;
        }

        /// <summary>
        /// Unknown ids (count -1) are ignored. A person who has visited at least as many zones as
        /// are available goes to checkout (for example 3 of 3); everyone else joins the waiting
        /// queue.
        /// </summary>
        public void SetInWaitingZone(int id)
        {
            int totalVisited = GetVisitedZonesCount(id);
            if (totalVisited < 0)
                return;

            if ((totalVisited >= _marketSystem.GetAvaiableZones()))
            {
                GoToCheckout(id);
                return;
            }

            GoToWaitingZone(id);
        }

        /// <summary>
        /// The market queue is updated before the state change, so PeopleStateWaiting starts with
        /// the person already queued.
        /// </summary>
        private void GoToWaitingZone(int id)
        {
            var people = GetControllerFor(id);
            if (people == null)
                return;
            _marketSystem.AddToWaitingZoneQueue(id);
            people.GoToWaitingZone();
        }

        public int GetVisitedZonesCount(int clientId)
        {
            var client = GetControllerFor(clientId);
            if (client == null)
                return -1;
            return client.GetZonesVisited();
        }

        /// <summary>
        /// These forwarders index the dictionary directly and throw KeyNotFoundException for
        /// unknown ids.
        /// </summary>
        public void ExitMarket(int peopleId)
        {
            _activePeople[peopleId].ExitMarket();
        }

        public void GoToExit(int peopleId)
        {
            _activePeople[peopleId].GoToExit();
        }

        public void GoToCheckout(int peopleId)
        {
            _activePeople[peopleId].GoToCheckout();
        }

        /// <summary>
        /// The person is removed from the waiting zone first. Someone who has visited no zone
        /// leaves angry through WAY_TO_PARKING; anyone else goes to checkout.
        /// </summary>
        public void ForceExitWaiting(int peopleId)
        {
             _marketSystem.RemoveFromWaitingZone(peopleId);
            if (_activePeople[peopleId].GetZonesVisited() == 0)
                _activePeople[peopleId].ExitMarketAngry();
            else
            {
                GoToCheckout(peopleId);
            }
     
        }

        /// <summary>
        /// For each queued id still present, the market removes it, the view is disposed and its
        /// GameObject returned to the pool, and the controller is dropped. VIP records are removed
        /// too if VIPSystem still holds them, and the list is cleared at the end.
        /// </summary>
        public void ProcessDeletedPeople()
        {
            foreach (var id in _peopleToDelete)
            {
                if (_activePeople.ContainsKey(id))
                {
                    _marketSystem.RemovePeople(id);
                    _gameplayPool.unloadObject(_activePeople[id].Dispose());                    
                    _activePeople.Remove(id);
                }
                if (VIPSystem.IsVIPPerson(id))
                {
                    VIPSystem.RemovePerson(id);
                }
            }
            _peopleToDelete.Clear();
        }

        public Vector3 GetWorldPosition(int peopleId)
        {
            return _activePeople[peopleId].WorldPosition;
        }

        /// <summary>
        /// Iterating Keys works here because DeletePeople only adds to the pending list; the
        /// dictionary shrinks only in the ProcessDeletedPeople call afterwards.
        /// </summary>
        public void DeleteAll()
        {
            var keysAffected = _activePeople.Keys;
            foreach (var id in keysAffected)
            {
                DeletePeople(id);
            }
            ProcessDeletedPeople();
        }

        /// <summary>
        /// Switching to NONE first runs the current state's Exit, and leaves the person in a state
        /// that does nothing until the queued removal runs.
        /// </summary>
        public void DeletePeople(int id)
        {
            if (_activePeople.ContainsKey(id))
            {
                _activePeople[id].EnterNoneState();
                _peopleToDelete.Add(id);

                if (VIPSystem.IsVIPPerson(id))
                {
                    VIPSystem.RemovePerson(id);
                }
            }
        }

        public void Tick(float deltaTime)
        {
            foreach (var p in _activePeople.Values)
            {
                p.Tick(deltaTime);
            }
        }

        public double GetValueFor(int peopleId)
        {
            return _activePeople[peopleId].GetValue();
        }

        /// <summary>
        /// Sums cash only for people in purchasing statuses, so people heading out or on the VIP
        /// path are not counted.
        /// </summary>
        public double GetTotalAccumulatedValue()
        {
            double v = 0;
            foreach (var p in _activePeople)
            {
                var c = p.Value;
                if (c.IsPurchasingInMarket)
                {
                    v += c.GetValue();
                }
            }
            return v;
        }

        public void AddValueTo(int id, double v)
        {
            _activePeople[id].AddValue(v);
        }

        /// <summary>
        /// Views come from the gameplay pool under the key PeopleView and go back there in
        /// ProcessDeletedPeople.
        /// </summary>
        private PeopleView GenerateNewPeopleView()
        {
            return _gameplayPool.getObject("PeopleView").GetComponent<PeopleView>();
        }


        /// <summary>
        /// Unknown ids are ignored; the amount shown is the person's accumulated value, which stays
        /// unchanged.
        /// </summary>
        public void PayInCheckout(int clientId)
        {
            if (_activePeople.TryGetValue(clientId, out PeopleController controller))
            {
                var money = GetValueFor(clientId);
                controller.PayInCheckout(money);
            }

        }
    }
}
