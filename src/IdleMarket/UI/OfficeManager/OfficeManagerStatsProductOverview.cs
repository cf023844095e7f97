/*
 * Fills one row of the stats list for a single shop generator. ShowInternal sets the fields that
 * name the shop: its name, product name, icon and level. Refresh writes the production figures
 * from the current model, so it needs a model already shown. The three As* methods set the best
 * and worst markers shown by the owning list.
 */
using System;
using zaltanix.ui;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Utils;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerStatsProductOverview : DisplayerBase<GeneratorModel>
    {
        #region Widget Paths

        [SerializeField] private TextLocalize _shopNameLabel;
        [SerializeField] private TextLocalize _productNameLabel;
        [SerializeField] private UnityEngine.UI.Image _icon;
        
        [SerializeField] private TextMeshProUGUI _levelLabel;
        [SerializeField] private TextMeshProUGUI _valueLabel;
        [SerializeField] private TextMeshProUGUI _profitsOverTimeLabel;
        [SerializeField] private TextMeshProUGUI _clientsCapacityLabel;

        [SerializeField] private GameObject _bestArea;
        [SerializeField] private GameObject _worstArea;

        #endregion
        
        
        [Inject] protected IAssetProvider AssetProvider
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Only the name, product, icon and level are set here; the production figures appear once
        /// Refresh runs.
        /// </summary>
        protected override void ShowInternal(GeneratorModel element)
        {
            _shopNameLabel.key = element.NameKey;
            _productNameLabel.key = element.ProductNameKey;
            
            _shopNameLabel.Localize();
            _productNameLabel.Localize();

            _icon.sprite = AssetProvider.ProvideResourceByName<Sprite>(element.ProductIconName);

            _levelLabel.text = element.level.ToString();
        }

        public override void Refresh()
        {
            // Refresh reads the stored model and does no null check, so calling it before any Show
            // throws.
            _valueLabel.text = model.GetCurrentProduction().ToShortUnitWithUnits();
            
            var cmPerMinTextFormat = Language.Get("CM_PER_MIN", "COMMON");
            
            // The same "CM_PER_MIN" pattern from the "COMMON" table formats both lines; profit
            // goes through ToShortUnitWithUnits, while ClientsPerMinute is passed in unformatted.
            _profitsOverTimeLabel.text = String.Format(cmPerMinTextFormat, model.TotalProductionPerMinute.ToShortUnitWithUnits());
            _clientsCapacityLabel.text = String.Format(cmPerMinTextFormat, model.ClientsPerMinute);
        }

        /// <summary>
        /// The three methods below leave at most one of the two marker objects active.
        /// </summary>
        public void AsBestProduct()
        {
            _bestArea.SetActive(true);
            _worstArea.SetActive(false);
        }

        public void AsWorstProduct()
        {
            _bestArea.SetActive(false);
            _worstArea.SetActive(true);
        }

        public void AsNormalProduct()
        {
            _bestArea.SetActive(false);
            _worstArea.SetActive(false);
        }
    }
}
