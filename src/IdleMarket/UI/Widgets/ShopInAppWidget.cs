/*
 * Displays one store offer built from an in-app template and buys it. SetInApp stores the template
 * and Refresh fills the amount, optional featured badge, icon and price from it, so SetInApp must
 * come first; Refresh and BuyInApp both do nothing without a template. A purchase shows the
 * waiting popup, and the finish handler hides it, then plays the gem effects for a checked
 * purchase or shows the error popup after short delays on failure.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.IdleMarket.Model;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class ShopInAppWidget : MonoBehaviour
    {
        /// <summary>
        /// Show and hide it for the animation
        /// </summary>
        public CanvasGroup Content;

        [SerializeField] private TextMeshProUGUI _amountLabel;
        [SerializeField] private TextMeshProUGUI _priceLabel;
        [SerializeField] private Image _icon;
        [SerializeField] private Image _featuredFrame;
        [SerializeField] private TextMeshProUGUI _featuredLabel;

        [Inject] private DiContainer _zenject;
        [Inject] private MarketGameStaticModel _marketGameStaticModel;
        [Inject] private zaltanix.inapp.InAppSystem _inAppSystem;
        [Inject] private zaltanix.inapp.NativeInAppSystem _nativeInAppSystem;
        [Inject] protected UISystem _uiSystem;
        [Inject] private IColorLibrary _colorLibrary;
        [Inject] private IAssetProvider _assetProvider;

        /// <summary>
        /// Template for the offer; null until SetInApp is called.
        /// </summary>
        private zaltanix.corebase.InAppStaticModel _inAppStaticModel;

        public void SetInApp(zaltanix.corebase.InAppStaticModel inApp)
        {
            _inAppStaticModel = inApp;
        }

        public void Refresh()
        {
            if (_inAppStaticModel == null) return;
            // Only the template's first resource entry, index 0, supplies the shown amount.
            SetData(_inAppStaticModel.GetResourceType(0), _inAppStaticModel.GetResourceAmount(0), _inAppStaticModel.featured);
        }

        public void BuyInApp()
        {
            if (_inAppStaticModel == null) return;

            _uiSystem.Popups.ShowWaitingServerResponsePopup();

            // The template is passed with the "SHOP" string; the result arrives in
            // OnInAppPurchaseFinished.
            _inAppSystem.Purchase(_inAppStaticModel, "SHOP", this.OnInAppPurchaseFinished);
        }


        private void SetData(string resourceId, int amount, string featured)
        {
            _amountLabel.text = amount.ToDotSeparated();

            // A non-empty featured value is used both as the color-library key for the frame and
            // as the localization key for its label; empty or null hides the frame.
            if (!string.IsNullOrEmpty(featured))
            {
                _featuredFrame.gameObject.SetActive(true);
                _featuredFrame.color = _colorLibrary.GetAssociatedColor(featured);
                _featuredLabel.text = Language.Get(featured, "UI");
            }
            else
            {
                _featuredFrame.gameObject.SetActive(false);
            }

            _icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(_inAppStaticModel.icon);
            SetPrice();
        }

        private void SetPrice()
        {
            zaltanix.inapp.NativeInApp nativeInApp = null;
            string price;
            // Store price by sku wins; a store priceValue of 0 or, without a store entry, a
            // pseudoprice of 0 shows the localized free text, else the pseudoprice followed by
            // "$".
            if (_nativeInAppSystem.nativeInApps.TryGetValue(_inAppStaticModel.sku, out nativeInApp))
            {
                if (nativeInApp.priceValue == 0)
                {
                    price = Language.Get("UI_SHOP_FREE", "UI");
                }
                else
                {
                    price = nativeInApp.price;
                }
            }
            else if (_inAppStaticModel.pseudoprice == 0)
            {
                price = Language.Get("UI_SHOP_FREE", "UI");
            }
            else
            {
                price = _inAppStaticModel.pseudoprice + "$";
            }

            _priceLabel.text = price;
        }

        private void OnInAppPurchaseFinished(zaltanix.coreserver.calls.inapp.CallInApp call)
        {
            _uiSystem.Popups.HideCurrentPopup();

            int res = call.result;
            // Only CHECKED and ERROR act; PURCHASED, USER_CANCEL and any other value just leave
            // the popup hidden.
            switch (res)
            {
                case zaltanix.coreserver.calls.inapp.CallInApp.eState.CHECKED:
                    // The gems animated equal the template's first resource amount, the same value
                    // the card shows.
                    int amount = _inAppStaticModel.GetResourceAmount(0);
                    // Empieza la animación
                    ShowFlyingGems(amount);
                    break;
                case zaltanix.coreserver.calls.inapp.CallInApp.eState.ERROR:
                    OnPurchaseError();
                    break;

                case zaltanix.coreserver.calls.inapp.CallInApp.eState.PURCHASED:
                case zaltanix.coreserver.calls.inapp.CallInApp.eState.USER_CANCEL:
                default:
                    break;
            }
        }

        private void OnPurchaseError()
        {
            // Waits 0.1 s, closes the current popup, waits 0.1 s more, then opens the error popup;
            // the "UI" id groups it with the other UI tweens.
            Sequence s = DOTween.Sequence()
                .SetId("UI")
                .AppendInterval(0.1f)
                .AppendCallback(() =>
                {
                    _uiSystem.Popups.HideCurrentPopup();
                })
                .AppendInterval(0.1f)
                .AppendCallback(() =>
                {
                    _uiSystem.Popups.ShowErrorPopup();
                });
            s.Play();
        }

        private void ShowFlyingGems(int gemsAmount)
        {
            // The explosion effect starts before the animated gem amount is added.
            _uiSystem.Effects.ShowGemsExplosion();
            _uiSystem.Effects.AddGemsAnimated(gemsAmount);
        }
    }
}
