/*
 * Manages a fixed set of popups and keeps at most one of them current at a time, tracked in
 * CurrentPopup. The public Show methods fill in a popup's fields and then call ShowPopup.
 * ShowPopup refuses a second popup, fades in the shared background, disables board selection and
 * animates the popup in with DOTween. Each shown popup's close-button event leads to HidePopup,
 * which clears CurrentPopup at once, fades the background out and, after the hide animation,
 * deactivates and disposes the popup and restores selection. Initialize sets up four of the popups
 * and hides them and the background with zero-length animations.
 */
using System;
using System.Linq;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.IdleMarket.UI.Popups;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    public class PopupsSystem : MonoBehaviour
    {
        [Inject]
        private AudioSystem _audioSystem;
        
        [Inject]
        protected Zaltanix.IdleMarket.Selection.SelectSystem SelectSystem { get; private set; }

        #region EDITOR

        [Header("Paremeters")]
        [SerializeField, Range(0.1f, 1f)]
        private float _backgroundFadeDuration = 0.2f;
        [SerializeField, Range(0.1f, 1f)]
        private float _defaultPopupInDuration = 0.2f;
        [SerializeField, Range(0.1f, 1f)]
        private float _defaultPopupOutDuration = 0.2f;
        [SerializeField, Range(0f, 1f)]
        private float _backgroundOpacity;
        
        [Header("Refences")]
        [SerializeField]
        private CanvasGroup _background;
        [SerializeField]
        private WatchVIPVideoPopup _watchVIPVideoPopup;
        [SerializeField]
        private WaitingServerResponsePopup _waitingServerResponsePopup;
        [SerializeField]
        private LabelPopup _labelPopup;
        [SerializeField]
        private BinaryChoicePopup _binaryChoicePopup;
        [SerializeField]
        private WatchVideoForBoosterPopup _watchVideoForBoosterPopup;
        [SerializeField]
        private FAQPopup _faqPopup;
        [SerializeField]
        private QuantitiesPopup _quantitiesPopup;

        #endregion


        /// <summary>
        /// Assigned only by ShowPopup once a show is accepted, and cleared by HidePopup as soon as
        /// a hide starts, so it can be null while a popup is still animating out.
        /// </summary>
        protected MarketPopup CurrentPopup { get; private set; }
        /// <summary>
        /// A set CurrentPopup is not enough on its own; the popup must also report IsVisible.
        /// ShowPopup relies on this to refuse opening a second popup.
        /// </summary>
        public bool HasPopupVisible => CurrentPopup != null && CurrentPopup.IsVisible;
        public bool CanCloseCurrentPopup => CurrentPopup.CanBeClosedManually;
        /// <summary>
        /// Becomes false for good once ShowQuantitiesPopup has shown the popup. A refused show
        /// leaves the flag unset.
        /// </summary>
        public bool CanShowQuantitiesPopup => !_quantitiesPopup.HasBeenShownBefore;


        #region DOTWEEN

        /// <summary>
        /// Holds the one background fade in flight. Each ShowBackground or HideBackground call
        /// kills it before starting a new one, so only the latest fade drives the background.
        /// </summary>
        private Sequence _backgroundSequence;

        #endregion


        #region INITIALIZATION ============================================

        public void Initialize()
        {
            _watchVIPVideoPopup.Initialize();
            _waitingServerResponsePopup.Initialize();
            _faqPopup.Initialize();
            _quantitiesPopup.Initialize();
            
            // Zero durations hide everything without a visible animation. HidePopup does nothing
            // for a popup that does not report IsVisible.
            HideBackground(0f);
            HidePopup(_watchVIPVideoPopup, 0f);
            HidePopup(_waitingServerResponsePopup, 0f);
            HidePopup(_faqPopup, 0f);
            HidePopup(_quantitiesPopup, 0f);
        }

        #endregion

        #region PUBLIC METHODS ============================================

        #region SPECIALIZED POPUPS

        public WatchVIPVideoPopup ShowWatchVIPVideoPopup()
        {
            ShowPopup(_watchVIPVideoPopup, _defaultPopupInDuration);
            return _watchVIPVideoPopup;
        }
        
        public WaitingServerResponsePopup ShowWaitingServerResponsePopup()
        {
            ShowPopup(_waitingServerResponsePopup, _defaultPopupInDuration);
            return _waitingServerResponsePopup;
        }

        /// <summary>
        /// The three booster methods share one popup instance and differ only in the booster type.
        /// The type is written before ShowPopup runs its checks, so it changes even when the show
        /// is refused.
        /// </summary>
        public WatchVideoForBoosterPopup ShowWatchVideoForBusBoosterPopup()
        {
            _watchVideoForBoosterPopup.SetBoosterType(BoosterType.Bus);
            ShowPopup(_watchVideoForBoosterPopup, _defaultPopupInDuration);
            return _watchVideoForBoosterPopup;
        }

        public WatchVideoForBoosterPopup ShowWatchVideoForShopsBoosterPopup()
        {
            _watchVideoForBoosterPopup.SetBoosterType(BoosterType.Shops);
            ShowPopup(_watchVideoForBoosterPopup, _defaultPopupInDuration);
            return _watchVideoForBoosterPopup;
        }

        public WatchVideoForBoosterPopup ShowWatchVideoForCheckoutsBoosterPopup()
        {
            _watchVideoForBoosterPopup.SetBoosterType(BoosterType.Checkouts);
            ShowPopup(_watchVideoForBoosterPopup, _defaultPopupInDuration);
            return _watchVideoForBoosterPopup;
        }

        public QuantitiesPopup ShowQuantitiesPopup()
        {
            ShowPopup(_quantitiesPopup, _defaultPopupInDuration);
            // ShowPopup returns nothing, so comparing against CurrentPopup is how this method
            // learns whether the quantities popup became current; only then is it marked as shown.
            if (CurrentPopup == _quantitiesPopup)
                _quantitiesPopup.HasBeenShownBefore = true;
            return _quantitiesPopup;
        }

        public void ShowErrorPopup()
        {
            ShowLabelPopup("ERROR_TITLE", "ERROR_DESCRIPTION");
        }

        #endregion

        public void ShowLabelPopup(string title, string description, Action onClose = null)
        {
            // Keys and the callback are assigned before ShowPopup runs its checks, so they are
            // replaced even when the show is refused.
            _labelPopup.TitleKey = title;
            _labelPopup.DescriptionKey = description;
            _labelPopup.OnClose = onClose;
            ShowPopup(_labelPopup, _defaultPopupInDuration);
        }
        
        public void ShowBinaryChoicePopup(string titleKey, string descriptionKey, Action onAccept = null, Action onCancel = null)
        {
            _binaryChoicePopup.TitleKey = titleKey;
            _binaryChoicePopup.DescriptionKey = descriptionKey;
            _binaryChoicePopup.OnAccept = onAccept;
            _binaryChoicePopup.OnCancel = onCancel;
            ShowPopup(_binaryChoicePopup, _defaultPopupInDuration);
        }
        
        public void ShowFAQPopup()
        {
            ShowPopup(_faqPopup, _defaultPopupInDuration);
        }

        /// <summary>
        /// Returns quietly when nothing is current. Otherwise it plays the close sound and leaves
        /// the actual closing to the popup's own Close.
        /// </summary>
        public void HideCurrentPopup()
        {
            if (CurrentPopup == null)
                return;
            
            _audioSystem.Play("ui_close_popup");
            CurrentPopup.Close();
        }

        #endregion

        #region PRIVATE METHODS ============================================

        private Sequence ShowBackground(float duration)
        {
            Debug.Log("#UI# Showing popups background");
            // Kill(false) stops the previous fade without completing it, so that fade's pending
            // callbacks never fire. A hide interrupted by this show therefore never deactivates
            // the background.
            _backgroundSequence?.Kill(false);
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");

            // Activation and raycast blocking happen at the start of the sequence, before the fade
            // up to _backgroundOpacity, so input is blocked from the first frame.
            sequence.AppendCallback(() =>
            {
                _background.gameObject.SetActive(true);
                _background.blocksRaycasts = true;
            });
            sequence.Append(_background.DOFade(_backgroundOpacity, duration));
            
            _backgroundSequence = sequence;
            return sequence;
        }

        private Sequence HideBackground(float duration)
        {
            Debug.Log("#UI# Hiding popups background");
            _backgroundSequence?.Kill(false);
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");

            // The fade runs first and deactivation comes last, so the background keeps blocking
            // input until it is fully transparent. If ShowBackground kills this sequence mid-fade,
            // the deactivation is skipped.
            sequence.Append(_background.DOFade(0.0f, duration));
            sequence.AppendCallback(() =>
            {
                _background.gameObject.SetActive(false);
                _background.blocksRaycasts = false;
            });
            
            _backgroundSequence = sequence;
            return sequence;
        }

        private void ShowPopup(MarketPopup popup, float duration)
        {
            // The checks run in order: any visible popup blocks the call with an error log, even
            // when the requested popup is null or is the current one.
            if (HasPopupVisible)
            {
                Debug.LogError("There is already a popup visible. Close the current one before opening a new one.");
                return;
            }
            if (popup == null)
                return;
            if (popup.IsVisible)
                return;
            
            Debug.Log("#Popups# Showing popup " + popup);
            // Initialize runs on every show and Dispose at the end of every hide, so each popup is
            // set up and torn down once per appearance.
            popup.Initialize();
            // This listener is removed in the first callback of HidePopup's sequence, which keeps
            // one subscription per shown popup.
            popup.OnCloseButtonClicked.AddListener(OnCurrentPopupCloseRequested);

            ShowBackground(_backgroundFadeDuration);

            _audioSystem.Play("ui_open_popup");

            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");

            sequence.AppendCallback(() =>
            {
                // Desable selecting anything on the board while a popup is open
                SelectSystem.Filter(Selection.SelectController.eType.INVALID);
                
                popup.gameObject.SetActive(true);
            });
            sequence.Append(popup.Show(duration));
            sequence.Play();
            // Assigned right after the sequence starts, not when the animation finishes.
            CurrentPopup = popup;
        }

        /// <summary>
        /// Only visible popups are hidden. The background always fades over
        /// _backgroundFadeDuration; the duration argument only controls the popup's own Hide
        /// animation.
        /// </summary>
        private void HidePopup(MarketPopup popup, float duration)
        {
            if (popup == null || !popup.IsVisible)
                return;
            
            Debug.Log("#Popups# Hidding popup " + popup);
            
            HideBackground(_backgroundFadeDuration);

            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.AppendCallback(() =>
            {
                popup.OnCloseButtonClicked.RemoveListener(OnCurrentPopupCloseRequested);
            });
            sequence.Append(popup.Hide(duration));
            sequence.AppendCallback(() =>
            {
                // The popup was shown again while animating out, so it must stay active.
                if (CurrentPopup == popup)
                    return;
                // Selection stays disabled while another popup is open.
                if (CurrentPopup == null)
                    SelectSystem.Filter(Selection.SelectController.eType.NONE);
                popup.gameObject.SetActive(false);
                popup.Dispose();
            });
            sequence.Play();
            // Cleared immediately, so a new popup can open while this one is still animating out.
            // The end callback compares against CurrentPopup to tell whether that happened.
            CurrentPopup = null;
        }

        private void OnCurrentPopupCloseRequested()
        {
            // Bound to each shown popup's OnCloseButtonClicked. It hides whichever popup is
            // current, not necessarily the popup that raised the event.
            HidePopup(CurrentPopup, _defaultPopupOutDuration);
        }

        #endregion
    }
}
