/*
 * Fills a layout container with pooled sale buttons, one for each sale in the warehouse.
 * Initialize must run first: it prepares the pool, subscribes to the sale-completed event and
 * builds the buttons, and Clean removes the subscription. Each completed sale triggers another
 * build pass.
 */
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Messaging;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Core.Game.Sales
{
    public class SalesMenu : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] private HorizontalOrVerticalLayoutGroup _salesContainer;
        [SerializeField] private ObjectPool _saleButtonPool;
        [Inject] private IWarehouse<ISale> _salesWarehouse;
        [Inject] private IMessageBus _messageBus;

        private List<SaleButton> _buttons;

        // Functions -----------------------------------------------------------
        public void Initialize()
        {
            _saleButtonPool.Initialize();
            _messageBus.Subscribe<SaleButton.SaleCompletedEvent>(OnSalePurchased);
            RefreshSalesButtons(true);
        }

        public void Clean()
        {
            _messageBus.UnSubscribe<SaleButton.SaleCompletedEvent>(OnSalePurchased);
        }

        private void RefreshSalesButtons(bool removePrevious = true)
        {
            // The first call only creates the list; later calls return each current button to the
            // pool when removePrevious is true.
            if(_buttons == null) { 
                _buttons = new List<SaleButton>();
            } else if (removePrevious){
                foreach(var button in _buttons)
                {
                    button.Clean();
                    _saleButtonPool.Free(button.gameObject);
                }

                _buttons.Clear();
            }

            foreach (var sale in _salesWarehouse)
            {
                // Pooled objects without a SaleButton component are skipped and not added to the
                // list.
                var spawnedObject = _saleButtonPool.Provide().GetComponent<SaleButton>();

                if (spawnedObject == null)
                {
                    continue;
                }

                // The scale is reset and the button is bound to its sale id before it is moved
                // under the container.
                spawnedObject.transform.localScale = Vector3.one;
                spawnedObject.AssociateWith(sale.Id);
                spawnedObject.transform.SetParent(_salesContainer.transform);

                _buttons.Add(spawnedObject);
            }
        }

        private void OnSalePurchased(IMessageBusEvent eventData)
        {
            RefreshSalesButtons(false);
        }
    }
}
