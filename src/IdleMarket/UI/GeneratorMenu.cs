using zaltanix.ui;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.SellingPoint;
using Zaltanix.IdleMarket.UI.Sliders;
using Zaltanix.IdleMarket.Utils;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Menu of one zone of the market, opened by tapping it: a shop (build, upgrade, hire staff,
    /// product list), a checkout (upgrade) or the parking (marketing, expansion). The level-up
    /// button calls MarketSystem.LevelUpGenerator and the employee button
    /// MarketSystem.BuyEmployeeToGenerator; both are priced by ButtonPriceReactive, and
    /// MarketSystem itself refuses what the money cannot pay. The employee row and the product
    /// list are optional, so checkouts have neither.
    /// </summary>
    public class GeneratorMenu : MarketMenu
    {
        [SerializeField] private CanvasGroup _headerArea = null;
        [SerializeField] private CanvasGroup _bodyArea = null;

        [SerializeField] private TextLocalize _titleLabel = null;
        [SerializeField] private TextMeshProUGUI _levelLabel = null;
        [SerializeField] private TextMeshProUGUI _productionLabel = null;
        [SerializeField] private MarketSlider _levelProgressSlider = null;

        [Header("Level up")]
        [SerializeField] private MarketButton _levelUpButton = null;
        [SerializeField] private ButtonPriceReactive _levelUpPrice = null;

        [Header("Employees (optional)")]
        [SerializeField] private GameObject _employeesArea = null;
        [SerializeField] private TextMeshProUGUI _employeesLabel = null;
        [SerializeField] private MarketButton _employeeButton = null;
        [SerializeField] private ButtonPriceReactive _employeePrice = null;

        [Header("Products (optional)")]
        [SerializeField] private SellingPointProductListDisplayer _productList = null;

        [Inject] protected MarketSystem MarketSystem { get; private set; }

        public GeneratorModel Model { get; private set; }

        /// <summary>
        /// Chooses the zone shown; UISystem calls it before opening the menu.
        /// </summary>
        public void SetGenerator(string zoneId)
        {
            Model = MarketSystem.GetGeneratorModel(zoneId);
        }

        protected override void InitializeInternal()
        {
            if (_productList != null)
                _productList.Initialize();
        }

        public override void GetFocus()
        {
            base.GetFocus();
            RefreshVisuals();
        }

        private void RefreshVisuals()
        {
            if (Model == null)
                return;

            _titleLabel.key = Model.NameKey;
            _titleLabel.Localize();

            _levelLabel.text = Model.level.ToString();
            _productionLabel.text = Model.GetCurrentProduction().ToShortUnitWithUnits();
            _levelProgressSlider.value = Model.LevelProgress;

            // A shop opens once the one before it is built (MarketSystem.IsShopUnlocked); until then
            // its level-up button takes no tap.
            if (Model.CanLevelUp && MarketSystem.IsShopUnlocked(Model.id))
            {
                _levelUpPrice.ShowAsNormal();
                _levelUpPrice.requiredPrice = Model.GetLevelUpPrice();
            }
            else
            {
                _levelUpPrice.ShowAsMaxReached();
            }

            if (_employeesArea != null)
            {
                // Staff can be hired once the zone is built.
                _employeesArea.SetActive(Model.IsBuilt);
                _employeesLabel.text = Model.TotalEmployees.ToString();
                _employeePrice.requiredPrice = Model.GetCostNextEmployee();
            }

            if (_productList != null)
                _productList.Show(Model);
        }

        /// <summary>
        /// Every second the prices are checked again against the money.
        /// </summary>
        protected override void Refresh()
        {
            if (Model == null)
                return;

            _levelUpPrice.Refresh();
            if (_employeesArea != null)
                _employeePrice.Refresh();
            _productionLabel.text = Model.GetCurrentProduction().ToShortUnitWithUnits();
        }

        protected override void SubscribeToEventsInternal()
        {
            _levelUpButton.onClick.AddListener(OnLevelUpButtonClicked);
            if (_employeeButton != null)
                _employeeButton.onClick.AddListener(OnEmployeeButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _levelUpButton.onClick.RemoveListener(OnLevelUpButtonClicked);
            if (_employeeButton != null)
                _employeeButton.onClick.RemoveListener(OnEmployeeButtonClicked);
        }

        private void OnLevelUpButtonClicked()
        {
            MarketSystem.LevelUpGenerator(Model.id);
            RefreshVisuals();
        }

        private void OnEmployeeButtonClicked()
        {
            MarketSystem.BuyEmployeeToGenerator(Model.id);
            RefreshVisuals();
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
            => UIAnimations.ShowMenu(_headerArea, new[] { _bodyArea }, duration);

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
            => UIAnimations.HideMenu(_headerArea, new[] { _bodyArea }, duration);
    }
}
