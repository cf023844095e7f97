using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Utils;

namespace Zaltanix.IdleMarket.UI.Buttons
{
    /// <summary>
    /// Price shown on a purchase button. The button is interactable only while the player holds
    /// at least requiredPrice of money, or of the premium resource (gems) when _premiumCurrency is
    /// set. Refresh re-reads the balance, so owners call it when the money may have changed.
    /// </summary>
    public class ButtonPriceReactive : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private TextMeshProUGUI _priceLabel;
        [Tooltip("Shown while a price applies; hidden once the maximum is reached.")]
        [SerializeField] private GameObject _normalArea;
        [Tooltip("Shown instead of the price once nothing more can be bought.")]
        [SerializeField] private GameObject _maxReachedArea;
        [SerializeField] private bool _premiumCurrency;

        [Inject] protected MarketSystem MarketSystem { get; private set; }
        [Inject] protected IGameStaticModel GameStaticModel { get; private set; }
        [Inject(Id = "localplayer")] protected UserModel UserModel { get; private set; }

        private double _requiredPrice;
        private bool _isMaxReached;

        /// <summary>
        /// Setting the price redraws the label and the button at once.
        /// </summary>
        public double requiredPrice
        {
            get => _requiredPrice;
            set
            {
                _requiredPrice = value;
                Refresh();
            }
        }

        /// <summary>
        /// Whether the price can be paid now. Read live, so it holds even between refreshes.
        /// </summary>
        public bool interactable => !_isMaxReached && GetBalance() >= _requiredPrice;

        public void Refresh()
        {
            if (_priceLabel != null)
                _priceLabel.text = _requiredPrice.ToShortUnitWithUnits();

            if (_button != null)
                _button.interactable = interactable;
        }

        public void ShowAsNormal()
        {
            _isMaxReached = false;
            if (_normalArea != null) _normalArea.SetActive(true);
            if (_maxReachedArea != null) _maxReachedArea.SetActive(false);
            Refresh();
        }

        public void ShowAsMaxReached()
        {
            _isMaxReached = true;
            if (_normalArea != null) _normalArea.SetActive(false);
            if (_maxReachedArea != null) _maxReachedArea.SetActive(true);
            Refresh();
        }

        private double GetBalance()
        {
            if (!_premiumCurrency)
                return MarketSystem.GetMoney();

            return UserModel.resources.TryGetValue(GameStaticModel.GetPremiumResourceId(), out var gems) ? gems.Value : 0;
        }
    }
}
