/*
 * Lists every built shop in the market with one product-overview row each and marks the highest
 * and lowest earners. InitializeInternal takes the rows already placed under the container as the
 * starting pool and uses the first as the prefab for new ones. ShowInternal reuses the row already
 * showing a zone, matched by reference, or gets a new one. It then compares
 * TotalProductionPerMinute to choose the best and the worst row. _products and _usage are parallel
 * lists kept index-aligned by RegisterProductOverview.
 */
using System;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerStatsProductsList : DisplayerBase<MarketModel>
    {
        [SerializeField] private Transform _productsContainer;

        /// <summary>
        /// Entry i in _usage tells whether _products[i] is in use; both lists grow together only
        /// through RegisterProductOverview.
        /// </summary>
        private List<OfficeManagerStatsProductOverview> _products;
        private List<bool> _usage;
        private OfficeManagerStatsProductOverview _prefab;

        [Inject] protected DiContainer Container { get; private set; }


        protected override void InitializeInternal()
        {
            _products = new List<OfficeManagerStatsProductOverview>();
            _usage = new List<bool>();

            // GetComponentsInChildren without includeInactive finds only active children, so the
            // container needs at least one active preset row, or presets[0] throws.
            var presets = _productsContainer.GetComponentsInChildren<OfficeManagerStatsProductOverview>();

            if (_prefab == null)
            {
                _prefab = presets[0];
            }
            
            // Each preset is registered and then hidden, which sets its _usage entry to false.
            foreach (var productOverview in presets)
            {
                RegisterProductOverview(productOverview);
                HideProductOverview(productOverview);
            }
        }

        protected override void ShowInternal(MarketModel element)
        {
            OfficeManagerStatsProductOverview best = null;
            OfficeManagerStatsProductOverview worst = null;
            
            foreach (var zone in element.zones.Values)
            {
                // Only zones that are shops and are built get a row; checkouts and unbuilt shops
                // are skipped.
                if (zone.isShop && zone.IsBuilt)
                {
                    OfficeManagerStatsProductOverview productOverview = FindProductOverview(zone);
                    if (productOverview == null)
                    {
                        productOverview = ProvideProductOverview();
                    }

                    productOverview.Show(zone);
                    // Each row is first reset to normal, so a marker left over from a previous
                    // Show is cleared before the new best and worst are set.
                    productOverview.AsNormalProduct();
                    productOverview.gameObject.SetActive(true);

                    // Strict comparisons keep the first zone on ties. For example, with two shops
                    // at 10 per minute, both best and worst stay as the first row and the equal
                    // case below applies.
                    if (best == null || zone.TotalProductionPerMinute > best.model.TotalProductionPerMinute)
                    {
                        best = productOverview;
                    }

                    if (worst == null || zone.TotalProductionPerMinute < worst.model.TotalProductionPerMinute)
                    {
                        worst = productOverview;
                    }
                }
            }

            // With no built shop there is nothing to mark.
            if (worst == null)
            {
                return;
            }

            // With one built shop, or with every shop tied, the same row is both best and worst
            // and is left unmarked.
            if (worst == best)
            {
                worst.AsNormalProduct();
            }
            else
            {
                worst.AsWorstProduct();
                best.AsBestProduct();
            }
        }

        protected void RegisterProductOverview(OfficeManagerStatsProductOverview product)
        {
            _products.Add(product);
            _usage.Add(false);
        }

        protected OfficeManagerStatsProductOverview FindProductOverview(GeneratorModel zone)
        {
            for (int i = 0; i < _products.Count; i++)
            {
                // Casting to object forces a reference comparison, so a row matches only the exact
                // model instance it last showed.
                if ((object) _products[i].model == zone)
                {
                    return _products[i];
                }
            }

            return null;
        }
        
        protected OfficeManagerStatsProductOverview ProvideProductOverview()
        {
            OfficeManagerStatsProductOverview productOverview = null;
            
            // Find a non being used element
            for (int i = 0; i < _usage.Count && productOverview == null; i++)
            {
                if (_usage[i] == false)
                {
                    productOverview = _products[i];
                }
            }
            
            // Create a new one
            productOverview = CreateProductOverview();
            // Registering adds the row to _products and a false entry to _usage together, which
            // keeps the two lists index-aligned.
            RegisterProductOverview(productOverview);
                
            return productOverview;
        }

        protected void UseProductOverview(OfficeManagerStatsProductOverview productOverview)
        {
            // IndexOf returns -1 for a row that was never registered, and the _usage indexer then
            // throws.
            int index = _products.IndexOf(productOverview);
            _usage[index] = true;
        }

        protected void FreeProductOverview(OfficeManagerStatsProductOverview productOverview)
        {
            int index = _products.IndexOf(productOverview);
            _usage[index] = false;
        }

        protected OfficeManagerStatsProductOverview CreateProductOverview()
        {
            // New rows are instantiated under _productsContainer and then injected, so their
            // injected AssetProvider is set before ShowInternal uses it.
            var instance = UnityEngine.Object.Instantiate(_prefab, _productsContainer);
            Container.InjectGameObject(instance.gameObject);

            return instance;
        }

        protected void ShowProductOverview(OfficeManagerStatsProductOverview productOverview)
        {
            productOverview.gameObject.SetActive(true);
            UseProductOverview(productOverview);
        }
        
        protected void HideProductOverview(OfficeManagerStatsProductOverview productOverview)
        {
            productOverview.gameObject.SetActive(false);
            FreeProductOverview(productOverview);
        }
    }
}
