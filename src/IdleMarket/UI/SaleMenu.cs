/*
 * Displays one limited-time sale offer and runs its purchase. SetSale stores the player's sale
 * record, and SetData resolves the matching sale info and in-app product from the static model. It
 * then fills the title, value, exclusive card, gem bonus, research cards, countdown and price.
 * Refresh rewrites only the countdown from server time. Buying shows the waiting popup and asks
 * SalesSystem to purchase. Success removes the sale from the player model and the sales warehouse,
 * refreshes premium research, animates the gems and hides the menu; an error swaps the waiting
 * popup for the error popup.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using Zaltanix.Core.Game.Utils;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using zaltanix.corebase;
using zaltanix.coreserver.controllers;
using zaltanix.inapp;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.IdleMarket.UI
{
    public class SaleMenu : MarketMenu
    {
         [SerializeField]
        private TextMeshProUGUI _titleLabel;
        [SerializeField]
        private TextMeshProUGUI _valueLabel;
        
        [SerializeField]
        private TextMeshProUGUI _cardTitleLabel;
        [SerializeField]
        private TextMeshProUGUI _cardSubtitleLabel;
        [SerializeField]
        private TextMeshProUGUI _cardTypeLabel;
        
        [SerializeField]
        private Image _cardImage;
        
        [SerializeField]
        private ParticleSystem[] _cardParticles;

        [SerializeField]
        private EpicResearchView[] _epicResearchViews;

        [SerializeField]
        private TextMeshProUGUI _gemsLabel;
        
        [SerializeField]
        private TextMeshProUGUI _timeLeftLabel;

        [SerializeField]
        private TextMeshProUGUI _priceLabel;

        [SerializeField]
        private MarketButton _buyButton;

        [SerializeField]
        private CanvasGroup _headerArea;
        [SerializeField]
        private CanvasGroup _contentArea;

        [Inject]
        private IAssetProvider _assetProvider;

        [Inject]
        private IColorLibrary _colorLibrary;

        [Inject] 
        private MarketGameStaticModel _gameStaticModel;

        [Inject] 
        private SalesSystem _salesSystem;

        [Inject] 
        private NativeInAppSystem _nativeInAppSystem;

        [Inject] 
        private ServerTimeController _serverTimeController;

        [Inject] 
        private UISystem _uiSystem;
        
        [Inject(Id = "localplayer")] 
        private MarketGameDynamicModel _gameDynamicModel;

        [Inject] 
        private IWarehouse<ISale> _salesWarehouse;

        [Inject] 
        private PremiumResearchController _researchController;

        /// <summary>
        /// The two static models below are derived from this record in SetData, and the buy and
        /// purchase handlers read them, so SetSale must run before the menu is used.
        /// </summary>
        private SaleDynamicModel _saleDynamicModel;
        private UI.Sales.SaleInfoStaticModel _saleInfoStaticModel;
        private InAppStaticModel _inAppStaticModel;

        public void SetSale(SaleDynamicModel newSaleDynamicModel)
        {
            _saleDynamicModel = newSaleDynamicModel;
            
            SetData();
        }

        protected void SetData()
        {
            // Without a sale the method returns early, and the labels keep whatever they last
            // showed.
            if (_saleDynamicModel == null)
            {
                return;
            }

            _saleInfoStaticModel = _gameStaticModel.GetSaleInfo(_saleDynamicModel.id);
            _inAppStaticModel = _gameStaticModel.GetInApp(_saleDynamicModel.in_app);

            // popup_color selects the title key here and, through SetCard, the card art and
            // colours.
            _titleLabel.text = Language.Get("UI_SALE_TITLE_" + (_saleInfoStaticModel.popup_color), "UI");
            _valueLabel.text = string.Format(Language.Get("UI_SALE_VALUE", "UI"), _saleInfoStaticModel.x_value);
            
            SetCard(_saleInfoStaticModel.popup_color);
            // The gem bonus is the first resource amount of the in-app product.
            _gemsLabel.text = $"+{_inAppStaticModel.GetResourceAmount(0)} {Language.Get("gems", "RESOURCES")}";

            SetResearches();

            // Refresh and SetPrice run last because they read end_time and _inAppStaticModel,
            // which must be resolved by now.
            Refresh();
            SetPrice();
        }

        /// <summary>
        /// Prefers the store's localized price for the sku; the static pseudoprice with a dollar
        /// sign is used only when the store has no entry. A zero price from either source shows the
        /// free label. For example, pseudoprice 5 with no store entry gives "5$".
        /// </summary>
        private void SetPrice()
        {
            string priceText;
            NativeInApp nativeInApp = null;
            if (_nativeInAppSystem.nativeInApps.TryGetValue(_inAppStaticModel.sku, out nativeInApp))
            {
                if (nativeInApp.priceValue == 0)
                {
                    priceText = Language.Get("UI_SHOP_FREE", "UI");
                }
                else
                {
                    priceText = nativeInApp.price;
                }
            }
            else
            {
                if (_inAppStaticModel.pseudoprice == 0)
                {
                    priceText = Language.Get("UI_SHOP_FREE", "UI");
                }
                else
                {
                    priceText = _inAppStaticModel.pseudoprice + "$";
                }
            }
            _priceLabel.text = priceText;
        }

        protected override void Refresh()
        {
            if (_saleDynamicModel == null)
            {
                return;
            }

            // The result is clamped at zero, so it stays at zero once end_time has passed.
            // For example, end_time 1000 and a server time of 400 give 600.
            int timeLeft = Mathf.Max(0, _saleDynamicModel.end_time - _serverTimeController.GetServerTimestamp());
            // A span of one day or more uses the day format: 93784 seconds shows as 1d 02:03:04.
            // Below a day the days are dropped, so 3725 seconds shows as 01:02:05.
            var span = System.TimeSpan.FromSeconds(timeLeft);
            _timeLeftLabel.text =
                string.Format(Language.Get("UI_EXPIRES_IN", "UI"),
                    span.Days > 0 ? span.ToString(@"d\d\ hh\:mm\:ss") : span.ToString(@"hh\:mm\:ss"));
        }

        private void SetResearches()
        {
            if (_saleInfoStaticModel == null)
            {
                return;
            }

            // Each view maps to the card at the same index, and views past the end of card_ids are
            // hidden. With three views and two card ids, the first two show their research and
            // amount and the third is hidden. card_amounts is indexed in step with card_ids.
            for (int i = 0; i < _epicResearchViews.Length; i++)
            {
                EpicResearchView epicResearchView = _epicResearchViews[i];
                if (_saleInfoStaticModel.card_ids.Length > i)
                {
                    string cardId = _saleInfoStaticModel.card_ids[i];
                    int amount = _saleInfoStaticModel.card_amounts[i];

                    epicResearchView.gameObject.SetActive(true);
                    epicResearchView.RefreshData(_gameStaticModel.GetResearch(cardId),amount);
                }
                else
                {
                    epicResearchView.gameObject.SetActive(false);
                }
             
             
            }
        }

        /// <summary>
        /// The numeric type is appended to every key, so type 2 reads ColorCardTextTitle2,
        /// icon_premium_card_2, UI_CARD_TITLE_2 and so on. A matching sprite, colours and texts
        /// must exist for each popup_color used.
        /// </summary>
        private void SetCard(int type)
        {
            Color titleColor = _colorLibrary.GetAssociatedColor("ColorCardTextTitle" + type);
            Color subtitleColor = _colorLibrary.GetAssociatedColor("ColorCardTextSubtitle" + type);
            Color typeColor = _colorLibrary.GetAssociatedColor("ColorCardTextType" + type);
            _cardImage.sprite = _assetProvider.ProvideResourceByName<Sprite>("icon_premium_card_" + type, false, CleanType.NO_CLEAN);
            _cardTitleLabel.text = Language.Get("UI_CARD_TITLE_" + type, "UI");
            _cardTitleLabel.color = titleColor;
            _cardSubtitleLabel.text = Language.Get("UI_SALE_EXCLUSIVE_CARD", "UI");
            _cardSubtitleLabel.color = subtitleColor;
            _cardTypeLabel.text = Language.Get("UI_CARD_TYPE_" + type, "UI");
            _cardTypeLabel.color = typeColor;
        }

        private void StopCardParticles()
        {
            foreach (ParticleSystem ps in _cardParticles)
            {
                ps.gameObject.SetActive(false);
            }
        }

        private void PlayCardParticles()
        {
            if (_saleInfoStaticModel == null)
            {
                return;
            }
            // popup_color is clamped into the particle array: with three systems, a value of 5
            // uses index 2 and a negative value uses index 0. All systems are deactivated first,
            // so only the chosen one plays.
            int type = Mathf.Clamp(_saleInfoStaticModel.popup_color, 0, _cardParticles.Length - 1);
            StopCardParticles();
            _cardParticles[type].gameObject.SetActive(true);
            _cardParticles[type].Play();
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
        {
            // Particles stop as soon as hiding begins, while ShowAnimatedInternal starts them only
            // after the show animation completes.
            StopCardParticles();
            return UIAnimations.HideMenu(_headerArea, new[] {_contentArea}, duration);
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2F)
        {
            return UIAnimations.ShowMenu(_headerArea, new[] {_contentArea}, duration).OnComplete(PlayCardParticles);
        }

        protected override void SubscribeToEventsInternal()
        {
            _buyButton.onClick.AddListener(OnBuyButtonClick);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _buyButton.onClick.RemoveListener(OnBuyButtonClick);
        }

        private void OnBuyButtonClick()
        {
            // Nothing happens until SetData has resolved an in-app product.
            if (_inAppStaticModel == null) return;
            _uiSystem.Popups.ShowWaitingServerResponsePopup();
            _salesSystem.Purchase(_saleDynamicModel.id, OnPurchaseSuccess, OnPurchaseError);
        }

        private void OnPurchaseSuccess(CallPurchaseSale call)
        {
            // The gem amount is read from the in-app model before the sale record is removed from
            // the player model and the warehouse.
            int gemsAmount = _inAppStaticModel.GetResourceAmount(0);
            _uiSystem.Popups.HideCurrentPopup();
            _gameDynamicModel.RemoveSale(_saleDynamicModel.id);
            _salesWarehouse.Unregister(_saleDynamicModel.id);
            _researchController.RefreshAll();
            ShowFlyingGems(gemsAmount);

            _uiSystem.HideCurrentMenu();
        }

        private void OnPurchaseError()
        {
            // The waiting popup is hidden after 0.1 s and the error popup is shown 0.1 s later, so
            // the hide is requested before the show. PopupsSystem.ShowPopup refuses to open a
            // popup while another one is visible.
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.AppendInterval(0.1f);
            sequence.AppendCallback(() =>
            {
                _uiSystem.Popups.HideCurrentPopup();
            });
            sequence.AppendInterval(0.1f);
            sequence.AppendCallback(() =>
            {
                _uiSystem.Popups.ShowErrorPopup();
            });
            sequence.Play();
        }

        private void ShowFlyingGems(int gemsAmount)
        {
            _uiSystem.Effects.ShowGemsExplosion();
            _uiSystem.Effects.AddGemsAnimated(gemsAmount, Vector2.zero);
        }
    }
}
