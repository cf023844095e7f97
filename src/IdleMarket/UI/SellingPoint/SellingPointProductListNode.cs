/*
 * Displays one product of a generator. ShowProduct binds the node to a model and product index and
 * fills the parts that do not change: required level, multiplier, icon and stars. It then calls
 * Refresh, which sets the lock state and progress by comparing this node's index with the model's
 * current product index. Refresh may be called again later, but only after ShowProduct has set
 * Model.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;

using Zaltanix.IdleMarket.UI.Sliders;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.Core.Game.AssetsProviders;

namespace Zaltanix.IdleMarket.UI.SellingPoint
{
    public class SellingPointProductListNode : MonoBehaviour
    {
        /// <summary>
        /// Needs at least five entries, because ShowProduct sets five stars by index on every call.
        /// </summary>
        [SerializeField] private List<GameObject> _stars = new List<GameObject>();

        #region Fields

        [SerializeField] private TextMeshProUGUI _targetLevelLabel;

        [SerializeField] private TextMeshProUGUI _multiplierLabel;
        
        [SerializeField] private Image _icon;

        [SerializeField] private MarketSlider _progressSlider;
        
        [SerializeField] private Image _lockedBackground;

        [SerializeField] private Image _unlockedBackground;

        [Header("Resources")]
        [SerializeField] private Material _unlockedMaterial;

        [SerializeField] private Material _lockedMaterial;

        #endregion

        #region Properties

        [Inject]
        protected IAssetProvider AssetProvider { get; private set; }

        public GeneratorModel Model { get; private set; }

        public int ProductIndex { get; private set; }

        #endregion

        #region Methods

        public void ShowProduct(GeneratorModel model, int productIndex)
        {
            this.Model = model;

            this.ProductIndex = productIndex;

            _targetLevelLabel.text = model.GetLevelRequiredForProduct(productIndex).ToString();

            // A multiplier of 2, for example, is shown as "x2".
            _multiplierLabel.text = "x" + model.GetMultiplierForProduct(productIndex).ToString();

            var iconName = model.GetIconNameForProduct(productIndex);

            _icon.sprite = AssetProvider.ProvideResourceByName<Sprite>(iconName);

            // Stars show how far the index is past MaxNormalLevel. With MaxNormalLevel 3 and index
            // 5, two stars show. At or below it the count is zero or negative, so all stars are
            // hidden; the loop caps the display at five.
            int starsCount = productIndex - model.MaxNormalLevel;
            for (int i = 0; i < 5; i++)
            {
                if (i < starsCount)
                {
                    _stars[i].SetActive(true);
                }
                else 
                {
                    _stars[i].SetActive(false);
                }
                
            }

            Refresh();
        }
        
        public void Refresh()
        {
            // Worked case with current index 2: node 1 falls in the first branch (full, unlocked),
            // node 3 in the second (empty, locked), and node 2 in the last, showing
            // ProgressToNextProduct.
            int currentProductIndex = Model.ProductIndex;

            // Is the product completely unlocked?
            if (ProductIndex < currentProductIndex) 
            {
                _progressSlider.value = 1f;
                // The icon material, chosen from the two serialized materials, marks the lock
                // state together with the background swap.
                _icon.material = _unlockedMaterial;
                _lockedBackground.gameObject.SetActive(false);
                _unlockedBackground.gameObject.SetActive(true);
            }
            // Is the product not unlocked yet? Show at 0% progress.
            else if (ProductIndex > currentProductIndex)
            {
                _progressSlider.value = 0f;
                _icon.material = _lockedMaterial;
                _lockedBackground.gameObject.SetActive(true);
                _unlockedBackground.gameObject.SetActive(false);
            }
            // If it's the currently unlocking product, show its progress
            else
            {
                _progressSlider.value = Model.ProgressToNextProduct;
                _icon.material = _unlockedMaterial;
                _lockedBackground.gameObject.SetActive(false);
                _unlockedBackground.gameObject.SetActive(true);
            }

            // The last product has no progress slider
            if (ProductIndex == Model.ProductsCount - 1)
            {
                _progressSlider.gameObject.SetActive(false);
            }
            else
            {
                _progressSlider.gameObject.SetActive(true);
            }
        }
        
        #endregion
    }
}
