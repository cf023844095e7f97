using System;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Calls;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.Utils;
using zaltanix.video;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Shown at start when the market earned money while the game was closed. Collect adds the
    /// earnings to the money, as the start does when the menu is not shown. The video button plays
    /// a rewarded video and then asks the server, through CallMultiplyEarnings, for the multiplied
    /// earnings, which are collected instead; if the server refuses, the plain earnings are.
    /// Closing the menu in any way runs the callback given by ShowWelcomeBackMenu, once.
    /// </summary>
    public class WelcomeBackMenu : MarketMenu
    {
        private const string VIDEO_ZONE = "WELCOME_BACK";

        [SerializeField] private CanvasGroup _headerArea = null;
        [SerializeField] private CanvasGroup _bodyArea = null;
        [SerializeField] private TextMeshProUGUI _timeElapsedLabel = null;
        [SerializeField] private TextMeshProUGUI _earnedLabel = null;
        [SerializeField] private MarketButton _collectButton = null;
        [SerializeField] private MarketButton _videoButton = null;

        [Inject] private MarketSystem _marketSystem;
        [Inject] private VideoAdSystem _videoAdSystem;
        [Inject] private DiContainer _container;

        private double _earned;
        private Action _onClosed;

        /// <summary>
        /// Fills the menu before UISystem shows it.
        /// </summary>
        public void SetData(int timeElapsed, double earned, Action onClosed)
        {
            _earned = earned;
            _onClosed = onClosed;

            _timeElapsedLabel.text = timeElapsed.ToShortReadableTime();
            _earnedLabel.text = earned.ToShortUnitWithUnits();
        }

        public override void GetFocus()
        {
            base.GetFocus();
            _collectButton.interactable = true;
            _videoButton.interactable = _videoAdSystem.IsVideoAvailable();
        }

        public override void LoseFocus()
        {
            base.LoseFocus();

            var onClosed = _onClosed;
            _onClosed = null;
            onClosed?.Invoke();
        }

        protected override void SubscribeToEventsInternal()
        {
            _collectButton.onClick.AddListener(OnCollectButtonClicked);
            _videoButton.onClick.AddListener(OnVideoButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _collectButton.onClick.RemoveListener(OnCollectButtonClicked);
            _videoButton.onClick.RemoveListener(OnVideoButtonClicked);
        }

        private void OnCollectButtonClicked()
        {
            Collect(_earned);
        }

        private void OnVideoButtonClicked()
        {
            // Both buttons stay off while the video and the call run, so nothing is collected twice.
            _collectButton.interactable = false;
            _videoButton.interactable = false;
            _videoAdSystem.ShowVideo(VIDEO_ZONE, OnVideoFinished);
        }

        private void OnVideoFinished(bool success)
        {
            if (!success)
            {
                _collectButton.interactable = true;
                _videoButton.interactable = _videoAdSystem.IsVideoAvailable();
                return;
            }

            var call = _container.Resolve<CallMultiplyEarnings>();
            call.earnings = _earned;
            UiSystem.Popups.ShowWaitingServerResponsePopup();
            call.Call(
                ok =>
                {
                    UiSystem.Popups.HideCurrentPopup();
                    Collect(call.multipliedEarnings);
                },
                fail =>
                {
                    UiSystem.Popups.HideCurrentPopup();
                    Debug.LogError("Multiplying the offline earnings failed, errorCode: " + fail.errorCode);
                    Collect(_earned);
                });
        }

        private void Collect(double amount)
        {
            var model = _marketSystem.GetModel();
            model.money += amount;
            model.moneyPending = 0;

            UiSystem.GetMainMenu().RefreshResources();
            UiSystem.HideCurrentMenu();
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
            => UIAnimations.ShowMenu(_headerArea, new[] { _bodyArea }, duration);

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
            => UIAnimations.HideMenu(_headerArea, new[] { _bodyArea }, duration);
    }
}
