/*
 * Shows the market model's elapsed time in short readable form. It redraws the label each time the
 * message bus reports that a server second has elapsed.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;
using zaltanix.coreserver.controllers;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Utils
{
    public class Timer : DisplayerBase<MarketModel>
    {
        [SerializeField] private TextMeshProUGUI _label;

        [Inject] protected IMessageBus MessageBus { get; private set; }

        protected override void SubscribeToEventsInternal()
        {
            // Must stay paired with the unsubscribe below, or the handler keeps firing after the
            // displayer stops listening.
            MessageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            MessageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
        }

        /// <summary>
        /// Showing a model draws nothing by itself; the label only changes when Refresh runs on a
        /// tick.
        /// </summary>
        protected override void ShowInternal(MarketModel element)
        {
            // Do nothing
        }

        public override void Refresh()
        {
            // Reads the model assigned through the base class, so a tick before any model is set
            // would find no model.
            _label.text = model.elapsedTime.ToShortReadableTime();
        }

        private void OnSecondElapsedEvent(IMessageBusEvent eventData)
        {
            Refresh();
        }
    }
}
