/*
 * Prompts the player to update, with a version label and a download button that opens the store
 * URL held in the injected game settings. It replaces the base show and hide animations with its
 * own DOTween sequences over two canvas groups, background and content. Each step of a sequence
 * takes half of the total duration.
 */
using TMPro;
using DG.Tweening;
using Zenject;
using UnityEngine;

using Zaltanix.IdleMarket.UI.Buttons;

namespace Zaltanix.IdleMarket.UI.Popups
{
    public class NewVersionPopup : MarketPopup
    {
        #region Fields

        [SerializeField] private CanvasGroup _background;
        [SerializeField] private CanvasGroup _content;

        [SerializeField] private TextMeshProUGUI _versionLabel;
        
        [SerializeField] private MarketButton _downloadButton;

        [Inject]
        private zaltanix.corebase.GameSettings _gameSettings;

        #endregion
        
        #region Properties

        public string Version
        {
            // Prefixes "v", so setting "1.2" displays "v1.2".
            set => _versionLabel.text = "v" + value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Steps run in series. The object is activated first so the tweens can play. Then the
        /// background fades in over the first half (0.2 s at the default 0.4), and the content
        /// slides in from an offset of -100 over the second half.
        /// </summary>
        protected override Sequence ShowInternal(float duration = 0.4f)
        {
            var sequence = DOTween.Sequence();
            sequence.AppendCallback(() => 
            {
                gameObject.SetActive(true);
            });
            sequence.Append(_background.DOFade(1f, duration * 0.5f));
            sequence.Append(_content.ShowVerticalIn(duration * 0.5f, -100f));
            
            return sequence;
        }

        /// <summary>
        /// Reverse of ShowInternal: content out, then background. Deactivation is the final
        /// callback, so the object stays active until both tweens finish.
        /// </summary>
        protected override Sequence HideInternal(float duration = 0.4f)
        {
            var sequence = DOTween.Sequence();
            sequence.Append(_content.HideVerticalOut(duration * 0.5f, -100f));
            sequence.Append(_background.DOFade(0f, duration * 0.5f));
            sequence.AppendCallback(() => 
            {
                gameObject.SetActive(false);
            });

            return sequence;
        }

        protected override void SubscribeToEventsInternal()
        {
            _downloadButton.onClick.AddListener(OnDownloadButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _downloadButton.onClick.RemoveListener(OnDownloadButtonClicked);
        }

        private void OnDownloadButtonClicked()
        {
            Application.OpenURL(_gameSettings.URL_GOOGLE_PLAY);
        }

        #endregion
    }
}
