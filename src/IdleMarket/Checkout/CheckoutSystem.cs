/*
 * Moves people from the market's checkout queue into the registered checkout controllers.
 * PlacePeopleOnCheckouts first drops checkouts the market no longer holds. It then repeats three
 * steps: read the next waiting id, pick an open checkout, and only then remove that id from the
 * queue. It stops when the queue is empty or no checkout has room.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Checkout
{
    /// <summary>
    /// Sends the people who wait for a checkout (MarketModel.queueCheckout, first come first served)
    /// to the open checkout with the shortest queue, while one has room.
    /// </summary>
    public class CheckoutSystem : MonoBehaviour
    {
        [Inject] private MarketSystem _marketSystem;

        private readonly List<CheckoutController> _checkouts = new List<CheckoutController>();

        public void AddCheckout(GeneratorControllerBase checkout)
        {
            var checkoutController = checkout as CheckoutController;
            // Generators that are not checkouts are ignored, and a checkout already in the list is
            // not added twice.
            if (checkoutController == null || _checkouts.Contains(checkoutController)) return;

            _checkouts.Add(checkoutController);
        }

        public void PlacePeopleOnCheckouts()
        {
            RemoveReleasedCheckouts();

            while (true)
            {
                int peopleId = _marketSystem.GetNextCheckoutInQueue();
                // A negative id means nobody is waiting.
                if (peopleId < 0) return;

                CheckoutController checkout = FindCheckoutWithShortestQueue();
                if (checkout == null) return;

                // The head is removed only after a checkout was found. If every checkout is full,
                // the person stays first in line for the next call.
                _marketSystem.RemoveFirstCheckoutQueue();

                PeopleController people = _marketSystem.PeopleSystem.GetControllerFor(peopleId);
                // A person without a controller has already left the queue and is skipped.
                if (people == null) continue;

                checkout.Place(people);
            }
        }

        /// <summary>
        /// Customers per minute all open checkouts can serve together.
        /// </summary>
        public double GetCheckoutsClientPerMin()
        {
            RemoveReleasedCheckouts();

            double clientsPerMinute = 0;
            foreach (CheckoutController checkout in _checkouts)
            {
                GeneratorModel model = _marketSystem.FindModel(checkout.GetId());
                // Only built checkouts count. For example, built checkouts at 6 and 4 customers
                // per minute plus an unbuilt one give 10.
                if (model != null && model.IsBuilt)
                {
                    clientsPerMinute += checkout.GetCurrentProduction();
                }
            }
            return clientsPerMinute;
        }

        private CheckoutController FindCheckoutWithShortestQueue()
        {
            CheckoutController best = null;
            foreach (CheckoutController checkout in _checkouts)
            {
                if (!checkout.CanPlaceNew()) continue;
                // Strict less-than, so on a tie the earlier checkout in the list wins.
                if (best == null || checkout.GetQueueSize() < best.GetQueueSize())
                {
                    best = checkout;
                }
            }
            return best;
        }

        /// <summary>
        /// Checkouts that went back to the pool (the market was rebuilt) no longer take people.
        /// </summary>
        private void RemoveReleasedCheckouts()
        {
            var controllers = _marketSystem.GetModel().generatorControllers;
            // The null check also catches destroyed Unity objects.
            _checkouts.RemoveAll(checkout => checkout == null || !controllers.ContainsValue(checkout));
        }
    }
}
