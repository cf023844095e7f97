/*
 * Runs the menu that sells the general manager as an in-app purchase. At setup the price label
 * shows the store's native price when one exists for the SKU; otherwise it shows the static
 * model's pseudoprice followed by "$". On focus and after a successful purchase, the menu shows
 * either the buy area or the obtained area, based on MarketSystem.HasGeneralManager. A buy click
 * plays a sequence that shows a waiting popup and starts the purchase half a second later. The
 * result code then sends control to the success path or the failure path.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.UiSystem;
using zaltanix.coreserver.calls.inapp;
using zaltanix.inapp;
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Random = UnityEngine.Random;

namespace Zaltanix.IdleMarket.UI.GeneralManager
{
    public class GeneralManagerMenu : MarketMenu
    {
        [Zenject.InjectAttribute] private InAppSystem _inAppSystem = null;
        [Zenject.InjectAttribute] private MarketGameStaticModel _marketGameStaticModel = null;

        protected override void InitializeInternal()
        {
            // The native price string is shown as the store gives it, and no currency sign is
            // added on this path.
            if(NativeInAppSystem.nativeInApps.TryGetValue(InAppSKU, out zaltanix.inapp.NativeInApp nativeInApp))
            {
                _priceLabel.text = nativeInApp.price;
                return;
            }
            zaltanix.corebase.InAppStaticModel inAppStaticModel = GameStaticModel.GetInApp(InAppSKU);
            // A pseudoprice of 4.99 would read "4.99$".
            _priceLabel.text = inAppStaticModel.pseudoprice + "$";
        }

        public override void GetFocus()
        {
            base.GetFocus();

            RefreshVisuals();
        }

        private void RefreshVisuals()
        {
            bool hasGeneralManager = MarketSystem.HasGeneralManager;
            _buyArea.gameObject.SetActive(!hasGeneralManager);
            _obtainedArea.gameObject.SetActive(hasGeneralManager);
            // The slider is a fixed fill marker: full when the manager is owned and 0.2 otherwise.
            if (hasGeneralManager)
                _slider.value = 1f;
            else
                _slider.value = 0.2f;
        }

        [HeaderAttribute("Parameters")]
        public string InAppSKU = null;
        
        #region Hide & Show Animated
        protected override DG.Tweening.Sequence HideAnimatedInternal(float duration = 0.2f)
            => UIAnimations.HideMenu(_headerArea, new CanvasGroup[] { _bodyArea }, duration);

        protected override DG.Tweening.Sequence ShowAnimatedInternal(float duration = 0.2f)
            => UIAnimations.ShowMenu(_headerArea, new CanvasGroup[] { _bodyArea }, duration);
        #endregion

        #region Events Subscription
        protected override void SubscribeToEventsInternal ()
        {
			// The listener added here is removed in UnSubscribeToEventsInternal, which keeps the
			// subscription paired.
			_buyButton.onClick.AddListener (OnBuyButtonClicked);
		}

		protected override void UnSubscribeToEventsInternal ()
        {
			_buyButton.onClick.RemoveListener (OnBuyButtonClicked);
		}

        private void OnBuyButtonClicked()
        {
            DG.Tweening.Sequence sequence = DOTween.Sequence();
            // The "UI" id puts this sequence in the same group as other tweens with that id, so
            // DOTween calls made by that id also act on it.
            sequence.SetId("UI");
            sequence.AppendCallback(() =>
            {
                UiSystem.Popups.ShowWaitingServerResponsePopup();
            });

            // This puts 0.5 s between showing the waiting popup and starting the purchase.
            sequence.AppendInterval(0.5f);

            sequence.AppendCallback(() =>
            {
                zaltanix.corebase.InAppStaticModel inAppStaticModel = _marketGameStaticModel.GetInApp(InAppSKU);
                // OnPurchaseEnds receives the finished call, and its result field decides what
                // happens next.
                _inAppSystem.Purchase(inAppStaticModel, "GENERAL_MANAGER", OnPurchaseEnds);
            });

            sequence.Play();
        }

        private void OnPurchaseEnds(CallInApp call)
        {
            // Result 1 is handled as success and 2 as failure. Results -1 and 0, and any other
            // code, take no action here.
            switch (call.result)
            {
                case 1:
                    OnBuySuccess();
                    break;
                case -1:
                case 0:
                    break;
                case 2:
                    OnBuyFails();
                    break;
                default:
                    break;
            }
        }

        [Zenject.InjectAttribute]
        protected NativeInAppSystem NativeInAppSystem { get; private set; }

        [Zenject.InjectAttribute]
        protected zaltanix.corebase.IGameStaticModel GameStaticModel { get; private set; }

        [Zenject.InjectAttribute]
        protected MarketSystem MarketSystem { get; private set; }

        private void OnBuySuccess()
        {
            UiSystem.Popups.HideCurrentPopup();
            // RefreshVisuals below reads HasGeneralManager again, which should now switch the menu
            // to the obtained area.
            MarketSystem.RefreshMarketVisuals();
            
            RefreshVisuals();
        }

        private void OnBuyFails()
        {
            DG.Tweening.Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");

            sequence.AppendCallback(() =>
            {
                UiSystem.Popups.HideCurrentPopup();
            });

            // There is a 0.2 s gap between hiding the waiting popup and showing the error popup.
            sequence.AppendInterval(0.2f);

            sequence.AppendCallback(() =>
            {
                UiSystem.Popups.ShowErrorPopup();
            });

            sequence.Play();
        }
        #endregion

        [HeaderAttribute("References")]
        [SerializeField] private CanvasGroup _headerArea = null;
        [SerializeField] private CanvasGroup _bodyArea = null;
        [SerializeField] private Slider _slider = null;

        [HeaderAttribute("Buy Area")]
        [SerializeField] private CanvasGroup _buyArea = null;
        [SerializeField] private MarketButton _buyButton = null;
        [SerializeField] private TextMeshProUGUI _priceLabel = null;

        [HeaderAttribute("Obtained Area")]
        [SerializeField] private CanvasGroup _obtainedArea = null;
    }
}
