/*
 * Bridges game events from the global message bus to tutorial handlers. The constructor subscribes
 * one TutorialSystem handler per event type. OnEventReceived casts each event to its type and
 * forwards it only while some tutorial is playing, unless told otherwise. MoneyAddedEvent is the
 * only subscription that passes false, so money changes reach the tutorial system even when no
 * tutorial is running.
 */
using System;
using Zaltanix.IdleMarket.Events;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class TutorialEvents
    {
        #region Properties

        /// <summary>
        /// Kept for OnEventReceived, which reads Controller.IsPlayingAnyTutorial on each event.
        /// </summary>
        protected TutorialSystem TutorialSystem { get; private set; }
        protected IMessageBusGlobalSubscriber MessageBus { get; private set; }

        #endregion Properties

        public TutorialEvents(IMessageBusGlobalSubscriber messageBus, TutorialSystem tutorialSystem)
        {
            MessageBus = messageBus;
            TutorialSystem = tutorialSystem;
            // Each lambda fixes the event type and its handler, so every bus message goes through
            // the same filter in OnEventReceived.
            MessageBus.Subscribe<PeopleSpawnedFromCarEvent>(data => OnEventReceived<PeopleSpawnedFromCarEvent>(data, tutorialSystem.OnPeopleSpawnedFromCar));
            MessageBus.Subscribe<PeoplePayInCheckoutEvent>(data => OnEventReceived<PeoplePayInCheckoutEvent>(data, tutorialSystem.OnPeoplePayInCheckout));
            MessageBus.Subscribe<MenuOpentEvent>(data => OnEventReceived<MenuOpentEvent>(data, tutorialSystem.OnMenuOpent));
            MessageBus.Subscribe<MenuClosedEvent>(data => OnEventReceived<MenuClosedEvent>(data, tutorialSystem.OnMenuClosed));
            MessageBus.Subscribe<ProductUpgradedEvent>(data => OnEventReceived<ProductUpgradedEvent>(data, tutorialSystem.OnProductUpgraded));
            MessageBus.Subscribe<ParkingUpgradedEvent>(data => OnEventReceived<ParkingUpgradedEvent>(data, tutorialSystem.OnParkingUpgraded));
            MessageBus.Subscribe<ParkingMarketingUpgradedEvent>(data => OnEventReceived<ParkingMarketingUpgradedEvent>(data, tutorialSystem.OnParkingMarketingUpgraded));
            MessageBus.Subscribe<HireEmployeeEvent>(data => OnEventReceived<HireEmployeeEvent>(data, tutorialSystem.OnEmployeeHire));
            MessageBus.Subscribe<MoneyVanClaimedEvent>(data => OnEventReceived<MoneyVanClaimedEvent>(data, tutorialSystem.OnMoneyVanClaimed));
            // Passing false here skips the playing-tutorial check.
            MessageBus.Subscribe<MoneyAddedEvent>(data => OnEventReceived<MoneyAddedEvent>(data, tutorialSystem.OnMoneyAdded, false));
            MessageBus.Subscribe<ShopBuildEvent>(data => OnEventReceived<ShopBuildEvent>(data, tutorialSystem.OnShopBuild));
            MessageBus.Subscribe<PeopleBuyProductStartedEvent>(data => OnEventReceived<PeopleBuyProductStartedEvent>(data, tutorialSystem.OnPeopleStartsBuyingProduct));
            MessageBus.Subscribe<PeopleBuyProductFinishedEvent>(data => OnEventReceived<PeopleBuyProductFinishedEvent>(data, tutorialSystem.OnPeopleFinishesBuyingProduct));
            MessageBus.Subscribe<PeopleCheckoutStartedEvent>(data => OnEventReceived<PeopleCheckoutStartedEvent>(data, tutorialSystem.OnPeopleCheckoutStarted));
            MessageBus.Subscribe<PeopleCheckoutFinishedEvent>(data => OnEventReceived<PeopleCheckoutFinishedEvent>(data, tutorialSystem.OnPeopleCheckoutFinished));
        }

        /// <summary>
        /// The cast to T relies on the bus delivering the subscribed type. With
        /// sendOnlyToActiveTutorials at its default of true, the action runs only when the
        /// controller reports a tutorial in progress. Otherwise the event is dropped, not queued.
        /// </summary>
        private void OnEventReceived<T>(IMessageBusEvent eventData, System.Action<T> action, bool sendOnlyToActiveTutorials = true) where T : IMessageBusEvent
        {
            var data = (T)eventData;
            if (!sendOnlyToActiveTutorials  || TutorialSystem.Controller.IsPlayingAnyTutorial)
            {
                action.Invoke(data);
            }
        }

    }//class
}//namespace
