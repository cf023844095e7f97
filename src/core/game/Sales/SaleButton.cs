using zaltanix.inapp;
using Zaltanix.Messaging;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Core.Game.Sales
{
    /// <summary>
    /// A button of the sales menu: it buys the sale it is associated with and, once the purchase
    /// succeeds, tells the menu with a SaleCompletedEvent.
    /// </summary>
    public class SaleButton : MonoBehaviour
    {
        public class SaleCompletedEvent : IMessageBusEvent
        {
        }

        [SerializeField] private Button _button;
        [Inject] private ISalesSystem _salesSystem;
        [Inject] private IMessageBus _messageBus;

        private string _saleId;

        public void AssociateWith(string saleId)
        {
            _saleId = saleId;
            _button.onClick.AddListener(OnClick);
        }

        public void Clean()
        {
            _button.onClick.RemoveListener(OnClick);
            _saleId = null;
        }

        private void OnClick()
        {
            _salesSystem.Purchase(_saleId, call => _messageBus.Notify(new SaleCompletedEvent()), null);
        }
    }
}
