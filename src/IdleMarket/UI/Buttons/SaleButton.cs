/*
 * Shows a sale's icon and countdown on a market button. SetSale stores the sale's dynamic and info
 * models and redraws; after that, RefreshTimer can be called on its own to update the remaining
 * time from the server clock.
 */
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Sales.Costants;
using TMPro;
using Zenject;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using TMPro;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.coreserver.controllers;
using Zaltanix.IdleMarket.UI.Sales;

namespace Zaltanix.IdleMarket.UI.Buttons
{
    public class SaleButton : MarketButton
    {
        [Inject] private UISystem _uiSystem;
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private ServerTimeController _serverTimeController;
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _timeLeftLabel;
        SaleDynamicModel _saleModel;
        SaleInfoStaticModel _saleInfoModel;
        
        public void SetSale(SaleDynamicModel sale, SaleInfoStaticModel infoSale)
        {
            _saleModel = sale;
            _saleInfoModel = infoSale;
            RefreshData();
        }
        private void RefreshData()
        {
            if (_saleModel == null || _saleInfoModel == null)
            {
                return;
            }
            // The sprite name is built from popup_color, so color 2 loads "icon_sale_2".
            _icon.sprite = _assetProvider.ProvideResourceByName<Sprite>("icon_sale_" + _saleInfoModel.popup_color);
            RefreshTimer();
        }

        public void RefreshTimer()
        {
            if (_saleModel == null)
            {
                return;
            }

            // Remaining seconds, measured against the server timestamp.
            var diff = _saleModel.end_time - _serverTimeController.GetServerTimestamp();
            
            // An expired sale hides the button, but execution continues and the label is still
            // written.
            if (diff <= 0)
            {
                gameObject.SetActive(false);
            }
            var span = System.TimeSpan.FromSeconds(diff);
            // Days appear only when at least one full day remains: 93784 seconds shows "1d
            // 02:03:04", while 7384 seconds shows "02:03:04".
            _timeLeftLabel.text = span.Days > 0 ? span.ToString(@"d\d\ hh\:mm\:ss") : span.ToString(@"hh\:mm\:ss");

        }
    }
}
