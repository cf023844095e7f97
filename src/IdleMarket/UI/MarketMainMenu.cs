/*
 * GetFocus redraws money, gems, the quest button and the sale offer. The Refresh override only
 * updates the quest button and the sale timer, and money and gems stay current only while UISystem
 * keeps calling RefreshResources. Button listeners and three MessageBus subscriptions are added
 * and removed in matching pairs. Booster buttons are shown on BoosterAvailableEvent and hidden
 * when a booster starts or is dismissed, with the event's BoosterType picking the button. The sale
 * found at focus is kept in _sale and reused by the sale button's click and by the timer refresh.
 */
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.IdleMarket.Boosters;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.Messaging;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// The HUD over the market: money and gems, and the buttons that open the quests, evolution,
    /// general manager, shop, epic research and sale menus and the FAQ, and the booster offers while
    /// BoostersSystem makes one. It stays on screen under the other menus. The pause button lives
    /// here too but belongs to GameplaySystem.
    /// </summary>
    public class MarketMainMenu : MarketMenu
    {
        [Header("Resources")]
        [SerializeField] private TextMeshProUGUI _moneyLabel = null;
        [SerializeField] private TextMeshProUGUI _gemsLabel = null;

        [Header("Buttons")]
        [SerializeField] private MarketButton _questsButton = null;
        [Tooltip("Marks the quests button while the current quest waits to be claimed.")]
        [SerializeField] private GameObject _newQuestBadge = null;
        [SerializeField] private MarketButton _evolutionButton = null;
        [SerializeField] private MarketButton _generalManagerButton = null;
        [SerializeField] private MarketButton _shopButton = null;
        [SerializeField] private MarketButton _epicResearchButton = null;
        [SerializeField] private SaleButton _saleButton = null;
        [SerializeField] private MarketButton _faqButton = null;

        [Header("Boosters")]
        [SerializeField] private BoosterButton _busBoosterButton = null;
        [SerializeField] private BoosterButton _shopsBoosterButton = null;
        [SerializeField] private BoosterButton _checkoutsBoosterButton = null;

        [Inject] private QuestController _questController;
        [Inject] private MarketSystem _marketSystem;
        [Inject] private IGameStaticModel _gameStaticModel;
        [Inject] private MarketGameStaticModel _marketGameStaticModel;
        [Inject] private ServerTimeController _serverTimeController;
        /// <summary>
        /// Both models are bound under the localplayer id; _userModel supplies the gem balance and
        /// _gameDynamicModel the list of sales.
        /// </summary>
        [Inject(Id = "localplayer")] private UserModel _userModel;
        [Inject(Id = "localplayer")] private MarketGameDynamicModel _gameDynamicModel;

        /// <summary>
        /// The sale chosen by the last RefreshSale, or null. It is only looked up again on the next
        /// focus, so until then the button can stay visible after the sale's end_time has passed.
        /// </summary>
        private SaleDynamicModel _sale;

        protected override void InitializeInternal()
        {
            _busBoosterButton.Initialize();
            _shopsBoosterButton.Initialize();
            _checkoutsBoosterButton.Initialize();
        }

        public override void GetFocus()
        {
            base.GetFocus();
            // Called here as well so the labels are current as soon as the menu gains focus,
            // without waiting for UISystem's next Tick.
            RefreshResources();
            RefreshNewQuestButton();
            RefreshSale();
        }

        /// <summary>
        /// The quests button shows only while there is a quest, with the badge once it is done.
        /// </summary>
        public void RefreshNewQuestButton()
        {
            bool hasQuest = _questController.GetCurrentQuestModel() != null;
            _questsButton.gameObject.SetActive(hasQuest);
            // Because && short-circuits, IsCurrentQuestCompleted is only asked when a current
            // quest exists.
            _newQuestBadge.SetActive(hasQuest && _questController.IsCurrentQuestCompleted());
        }

        /// <summary>
        /// Money changes every frame, so UISystem calls this from its Tick.
        /// </summary>
        public void RefreshResources()
        {
            // Without a market model the method returns early, and both labels keep their last
            // text.
            if (_marketSystem.GetModel() == null)
                return;

            _moneyLabel.text = _marketSystem.GetMoney().ToShortUnitWithUnits();
            // A player with no premium resource entry sees "0". Gems are printed as the raw value,
            // while money uses the short unit format.
            _gemsLabel.text = _userModel.resources.TryGetValue(_gameStaticModel.GetPremiumResourceId(), out var gems)
                ? gems.Value.ToString()
                : "0";
        }

        /// <summary>
        /// Offers the first running sale, if any, on the sale button.
        /// </summary>
        private void RefreshSale()
        {
            _sale = null;
            // Server time, not device time, decides whether a sale is running. A sale counts only
            // while end_time is strictly greater than now, so end_time 1000 at now 1000 is already
            // over.
            int now = _serverTimeController.GetServerTimestamp();
            foreach (var saleId in _gameDynamicModel.Sales)
            {
                var sale = _gameDynamicModel.GetSale(saleId);
                // A sale also needs static info for its id, so a null entry or a sale without info
                // is skipped. The loop stops at the first match, which means the order of Sales
                // decides which sale is offered.
                if (sale != null && sale.end_time > now && _marketGameStaticModel.GetSaleInfo(sale.id) != null)
                {
                    _sale = sale;
                    break;
                }
            }

            _saleButton.gameObject.SetActive(_sale != null);
            if (_sale != null)
                _saleButton.SetSale(_sale, _marketGameStaticModel.GetSaleInfo(_sale.id));
        }

        protected override void Refresh()
        {
            RefreshNewQuestButton();
            if (_sale != null)
                _saleButton.RefreshTimer();
        }

        protected override void SubscribeToEventsInternal()
        {
            _questsButton.onClick.AddListener(UiSystem.ShowQuestsMenu);
            _evolutionButton.onClick.AddListener(UiSystem.ShowEvolutionMenu);
            _generalManagerButton.onClick.AddListener(UiSystem.ShowGeneralManagerMenu);
            _shopButton.onClick.AddListener(UiSystem.ShowShopMenu);
            _epicResearchButton.onClick.AddListener(UiSystem.ShowEpicResearchMenu);
            _saleButton.onClick.AddListener(OnSaleButtonClicked);
            _faqButton.onClick.AddListener(UiSystem.Popups.ShowFAQPopup);

            _busBoosterButton.onClick.AddListener(OnBusBoosterButtonClicked);
            _shopsBoosterButton.onClick.AddListener(OnShopsBoosterButtonClicked);
            _checkoutsBoosterButton.onClick.AddListener(OnCheckoutsBoosterButtonClicked);
            MessageBus.Subscribe<BoosterAvailableEvent>(OnBoosterAvailable);
            // Both offer-ending events share one handler, which reads BoosterType from whichever
            // event arrived.
            MessageBus.Subscribe<BoosterStartedEvent>(OnBoosterOfferEnded);
            MessageBus.Subscribe<BoosterDismissedEvent>(OnBoosterOfferEnded);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            // Each RemoveListener must name the same method as its AddListener, otherwise the old
            // listener stays and a later subscribe adds a second one.
            _questsButton.onClick.RemoveListener(UiSystem.ShowQuestsMenu);
            _evolutionButton.onClick.RemoveListener(UiSystem.ShowEvolutionMenu);
            _generalManagerButton.onClick.RemoveListener(UiSystem.ShowGeneralManagerMenu);
            _shopButton.onClick.RemoveListener(UiSystem.ShowShopMenu);
            _epicResearchButton.onClick.RemoveListener(UiSystem.ShowEpicResearchMenu);
            _saleButton.onClick.RemoveListener(OnSaleButtonClicked);
            _faqButton.onClick.RemoveListener(UiSystem.Popups.ShowFAQPopup);

            _busBoosterButton.onClick.RemoveListener(OnBusBoosterButtonClicked);
            _shopsBoosterButton.onClick.RemoveListener(OnShopsBoosterButtonClicked);
            _checkoutsBoosterButton.onClick.RemoveListener(OnCheckoutsBoosterButtonClicked);
            MessageBus.UnSubscribe<BoosterAvailableEvent>(OnBoosterAvailable);
            MessageBus.UnSubscribe<BoosterStartedEvent>(OnBoosterOfferEnded);
            MessageBus.UnSubscribe<BoosterDismissedEvent>(OnBoosterOfferEnded);
        }

        private void OnSaleButtonClicked()
        {
            // Guards against the case where no sale was found at the last focus.
            if (_sale != null)
                UiSystem.ShowSaleMenu(_sale);
        }

        private BoosterButton GetBoosterButton(BoosterType type)
        {
            switch (type)
            {
                case BoosterType.Bus: return _busBoosterButton;
                case BoosterType.Shops: return _shopsBoosterButton;
                // Any type other than Bus or Shops maps to the checkouts button.
                default: return _checkoutsBoosterButton;
            }
        }

        private void OnBoosterAvailable(IMessageBusEvent eventData)
        {
            GetBoosterButton(((BoosterAvailableEvent)eventData).BoosterType).Show();
        }

        private void OnBoosterOfferEnded(IMessageBusEvent eventData)
        {
            // Anything that is not a BoosterStartedEvent is cast as a BoosterDismissedEvent, which
            // matches the two subscriptions that route here.
            var type = eventData is BoosterStartedEvent started
                ? started.BoosterType
                : ((BoosterDismissedEvent)eventData).BoosterType;
            GetBoosterButton(type).Hide();
        }

        /// <summary>
        /// A tap only opens the watch-video popup; the button is hidden later, when
        /// BoosterStartedEvent or BoosterDismissedEvent arrives.
        /// </summary>
        private void OnBusBoosterButtonClicked() => UiSystem.Popups.ShowWatchVideoForBusBoosterPopup();
        private void OnShopsBoosterButtonClicked() => UiSystem.Popups.ShowWatchVideoForShopsBoosterPopup();
        private void OnCheckoutsBoosterButtonClicked() => UiSystem.Popups.ShowWatchVideoForCheckoutsBoosterPopup();
    }
}
