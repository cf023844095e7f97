using System;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Selection;
using Zaltanix.IdleMarket.UI.Evolution;
using Zaltanix.IdleMarket.UI.GeneralManager;
using Zaltanix.IdleMarket.UI.OfficeManager;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.Messaging;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Root of the market UI: the HUD (main menu), the menus, the popups and the reward effects.
    /// One menu at most is current: showing another hides it first, and HideCurrentMenu leaves only
    /// the HUD. Every menu shown or hidden through here is announced with MenuOpentEvent and
    /// MenuClosedEvent. Taps on the market reach the zone and office menus through ShowMenuFor.
    /// </summary>
    public class UISystem : MonoBehaviour
    {
        [Inject]
        private IMessageBus _messageBus;

        [Header("Parameters")]
        [SerializeField, Range(0f, 1f)]
        private float _menuInDuration = 0.2f;
        [SerializeField, Range(0f, 1f)]
        private float _menuOutDuration = 0.2f;

        [Header("Systems")]
        [SerializeField]
        private PopupsSystem _popups;
        [SerializeField]
        private UiEffectsSystem _effects;
        [SerializeField]
        private CameraMovementController _worldCameraMovement;

        [Header("Menus")]
        [SerializeField]
        private MarketMainMenu _mainMenu;
        [SerializeField]
        private WelcomeBackMenu _welcomeBackMenu;
        [SerializeField]
        private QuestsMenu _questsMenu;
        [SerializeField]
        private SaleMenu _saleMenu;
        [SerializeField]
        private EvolutionMenu _evolutionMenu;
        [SerializeField]
        private GeneralManagerMenu _generalManagerMenu;
        [SerializeField]
        private ShopMenu _shopMenu;
        [SerializeField]
        private EpicResearchMenu _epicResearchMenu;
        [SerializeField]
        private OfficeManagerMenu _officeManagerMenu;
        [SerializeField]
        private GeneratorMenu _sellingPointMenu;
        [SerializeField]
        private GeneratorMenu _checkoutMenu;
        [SerializeField]
        private GeneratorMenu _parkingMenu;

        public PopupsSystem Popups => _popups;
        public UiEffectsSystem Effects => _effects;
        public CameraMovementController WorldCameraMovement => _worldCameraMovement;

        public MarketMenu CurrentMenu { get; private set; }

        /// <summary>
        /// True while a menu other than the HUD is open.
        /// </summary>
        public bool HasMenuVisible => CurrentMenu != null;
        public bool HasPopupVisible => _popups.HasPopupVisible;

        private MarketMenu[] Menus => new MarketMenu[]
        {
            _welcomeBackMenu, _questsMenu, _saleMenu, _evolutionMenu, _generalManagerMenu, _shopMenu,
            _epicResearchMenu, _officeManagerMenu, _sellingPointMenu, _checkoutMenu, _parkingMenu
        };

        /// <summary>
        /// Runs once the market is loaded, and again after every evolution. Everything starts
        /// hidden, the HUD included, until ShowMainMenu. The menus are initialized only the first
        /// time: they read the market when they get the focus, and their displayers would
        /// otherwise listen to their buttons twice.
        /// </summary>
        public void Initialize()
        {
            CurrentMenu = null;

            _popups.Initialize();
            _effects.Initialize();

            if (_mainMenu.HasFocus)
                _mainMenu.LoseFocus();
            if (!_mainMenu.IsInitialized)
                _mainMenu.Initialize();
            _mainMenu.gameObject.SetActive(false);

            foreach (var menu in Menus)
            {
                if (menu.HasFocus)
                    menu.LoseFocus();
                if (!menu.IsInitialized)
                    menu.Initialize();
                menu.gameObject.SetActive(false);
            }
        }

        public void Tick(float deltaTime)
        {
            if (_mainMenu.HasFocus)
                _mainMenu.RefreshResources();
        }

        public void ShowMainMenu(float duration, Action onShown = null)
        {
            Sequence sequence = _mainMenu.ShowAnimated(duration);
            sequence.OnComplete(() => onShown?.Invoke());
            sequence.Play();

            if (!_mainMenu.HasFocus)
                _mainMenu.GetFocus();
        }

        public MarketMainMenu GetMainMenu()
        {
            return _mainMenu;
        }

        /// <summary>
        /// Opens the menu of what was tapped in the market: a shop, a checkout, the parking or the
        /// office. zoneId is the tapped zone (null for the office).
        /// </summary>
        public void ShowMenuFor(SelectController.eType type, string zoneId)
        {
            switch (type)
            {
                case SelectController.eType.ZONE:
                    ShowGeneratorMenu(_sellingPointMenu, zoneId);
                    break;
                case SelectController.eType.CHECKOUT:
                    ShowGeneratorMenu(_checkoutMenu, zoneId);
                    break;
                case SelectController.eType.PARKING:
                    ShowGeneratorMenu(_parkingMenu, zoneId);
                    break;
                case SelectController.eType.OFFICE:
                    ShowMenu(_officeManagerMenu);
                    break;
            }
        }

        public void ShowQuestsMenu() => ShowMenu(_questsMenu);
        public void ShowEvolutionMenu() => ShowMenu(_evolutionMenu);
        public void ShowGeneralManagerMenu() => ShowMenu(_generalManagerMenu);
        public void ShowShopMenu() => ShowMenu(_shopMenu);
        public void ShowEpicResearchMenu() => ShowMenu(_epicResearchMenu);

        public void ShowSaleMenu(SaleDynamicModel sale)
        {
            _saleMenu.SetSale(sale);
            ShowMenu(_saleMenu);
        }

        /// <summary>
        /// onShown runs once the menu is on screen; onClosed once it has been closed.
        /// </summary>
        public void ShowWelcomeBackMenu(double oldMoney, int timeElapsed, double earned, Action onShown, Action onClosed)
        {
            _welcomeBackMenu.SetData(timeElapsed, earned, onClosed);
            ShowMenu(_welcomeBackMenu, onShown);
        }

        /// <summary>
        /// Hides the current menu, if any, and announces it. Only the HUD stays on screen.
        /// </summary>
        public void HideCurrentMenu()
        {
            if (CurrentMenu == null)
                return;

            var menu = CurrentMenu;
            CurrentMenu = null;

            menu.LoseFocus();
            menu.HideAnimated(_menuOutDuration).Play();

            _messageBus.Notify(new MenuClosedEvent(menu));
        }

        private void ShowGeneratorMenu(GeneratorMenu menu, string zoneId)
        {
            menu.SetGenerator(zoneId);
            if (menu.Model == null)
            {
                Debug.LogError("#UI# No zone " + zoneId + " to show in " + menu.name);
                return;
            }
            ShowMenu(menu);
        }

        private void ShowMenu(MarketMenu menu, Action onShown = null)
        {
            HideCurrentMenu();

            CurrentMenu = menu;
            Sequence sequence = menu.ShowAnimated(_menuInDuration);
            sequence.OnComplete(() => onShown?.Invoke());
            sequence.Play();

            _messageBus.Notify(new MenuOpentEvent(menu));

            // Last, since a menu with nothing to show closes itself here.
            menu.GetFocus();
        }
    }
}
