/*
 * Drives a tutorial character's dialog panel. It animates the background, character and message
 * box in, types each localized line out with a typing sound, and animates the panel out again.
 * Show either plays the full entrance before the first line or, when the panel is already visible,
 * swaps the line in place. The current line's sequence is kept in _lineSequence, so a click or the
 * next line can finish it early. The flags _isChangingVisibility and _isPlayingLine decide whether
 * a background click is ignored, skips the typing or raises OnLineDismissed.
 */
using System;
using DG.Tweening;
using TMPro;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class TutorialDialog : MonoBehaviour
    {
        #region Enums
        public enum Face
        {
            Normal,
            Happy,
            Worried,
            Expectating
        }
        #endregion Enums
        #region Parameters

        /// <summary>
        /// ShowLine divides a line's length by this to get its reveal time, so 60 characters at 30
        /// per second take 2 seconds.
        /// </summary>
        [Header("Parameters")]
        [SerializeField]
        private int _charactersPerSecond;

        #endregion Parameters

        #region References

        [Header("References")]
        [SerializeField]
        private CanvasGroup _backgroundContainer;
        [SerializeField]
        private CanvasGroup _messageContainer;
        [SerializeField]
        private CanvasGroup _characterContainer;
        [SerializeField]
        private CanvasGroup _lineContainer;
        [SerializeField]
        private Button _backgroundButton;

        [SerializeField]
        private zaltanix.ui.TextLocalize _messageLabel;

        #region Face

        [Header("Face")]
        [SerializeField]
        private Image _face;
        [SerializeField]
        private Sprite _normalFaceSprite;
        [SerializeField]
        private Sprite _happyFaceSprite;
        [SerializeField]
        private Sprite _worriedFaceSprite;
        [SerializeField]
        private Sprite _expectatingFaceSprite;

        #endregion Face

        /// <summary>
        /// Raised by a click that comes after the line is fully shown and while no show or hide
        /// animation is running.
        /// </summary>
        public UnityEvent OnLineDismissed;
        public UnityEvent OnClose;
        /// <summary>
        /// Also raised when a line is completed early, either by a click or by the next ShowLine.
        /// </summary>
        public UnityEvent OnLineFinishedDisplaying;

        #endregion References

        [SerializeField]
        private TextMeshProUGUI _label;

        private Sequence _lineSequence;
        private bool _isSubscribedToEvents;
        private bool _isPlayingLine;
        /// <summary>
        /// Set while an entrance, line swap or exit animation runs, and clicks are dropped
        /// meanwhile.
        /// </summary>
        private bool _isChangingVisibility;
        private AudioSystem _audioSystem;

        #region Properties

        public bool IsVisible { get; private set; }

        #endregion Properties

        #region DependencyInjection

        /// <summary>
        /// Until this is called, the typing sound methods return early and play nothing.
        /// </summary>
        public void InjectDependencies(AudioSystem audioSystem)
        {
            _audioSystem = audioSystem;
        }

        #endregion DependencyInjection

        #region Methods

        /// <summary>
        /// Removing any existing listener first keeps the click handler from being registered
        /// twice.
        /// </summary>
        public void SubscribeToEvents()
        {
            if (_isSubscribedToEvents)
            {
                UnSubscribeToEvents();
            }
            _backgroundButton.onClick.AddListener(OnContinueButtonClicked);
            _isSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (!_isSubscribedToEvents)
            {
                return;
            }
            _backgroundButton.onClick.RemoveListener(OnContinueButtonClicked);
            _isSubscribedToEvents = false;
        }

        #endregion Methods

        #region Callbacks

        protected void Start()
        {
            SubscribeToEvents();
        }

        #endregion Callbacks

        /// <summary>
        /// When the panel is hidden, the object is activated with its face set, and the three
        /// containers animate in with a 0.2 s pause before the message box. Only after that is
        /// IsVisible set and the line started. When the panel is visible, the line container fades
        /// out, the new line starts, and a zero-length fade restores the container.
        /// </summary>
        public void Show(string messageKey, string sheet, Face face = Face.Normal)
        {
            var sequence = DOTween.Sequence();
            sequence.SetId("UI");
            if (!IsVisible)
            {
                sequence.AppendCallback(() =>
                {
                    _isChangingVisibility = true;
                    SetFace(face);
                    gameObject.SetActive(true);
                });
                sequence.Append(UIAnimations.ShowVerticalIn(_backgroundContainer, .2f, 100f));
                sequence.Append(UIAnimations.ShowGroupFadeIn(_characterContainer, .2f));
                sequence.AppendInterval(.2f);
                sequence.Append(UIAnimations.ShowVerticalIn(_messageContainer, .2f, -100f));
                sequence.AppendCallback(() =>
                {

                    _isChangingVisibility = false;
                    IsVisible = true;
                    ShowLine(messageKey, sheet, face);
                });
            }
            else
            {
                sequence.AppendCallback(() =>
                {
                    _isChangingVisibility = true;
                });
                sequence.Append(UIAnimations.HideGroupFadeOut(_lineContainer, .2f));
                sequence.AppendCallback(() =>
                {
                    _isChangingVisibility = false;
                    ShowLine(messageKey, sheet, face);
                });
                sequence.Append(UIAnimations.ShowGroupFadeIn(_lineContainer, 0f));
            }
            sequence.Play();

        }

        private void ShowLine(string messageKey, string sheet, Face face = Face.Normal)
        {
            _messageLabel.key = messageKey;
            _messageLabel.sheet = sheet;
            _messageLabel.Localize();
            var dialogLine = Language.Get(messageKey, sheet);

            // The reveal length comes from Language.Get, so it is both the tween's target count
            // and the numerator of the duration.
            var duration = (float)dialogLine.Length / _charactersPerSecond;
            _messageLabel.Localize();
            // Completing with callbacks lets the old line stop its sound and raise
            // OnLineFinishedDisplaying before the label is reset.
            if (_isPlayingLine && _lineSequence != null && !_lineSequence.IsComplete())
            {
                _lineSequence.Complete(true);
            }
            _label.maxVisibleCharacters = 0;
            // Raises maxVisibleCharacters linearly from 0 to the line length, for example from 0
            // to 60 over 2 s.
            var animationChars = DOTween.To(() => _label.maxVisibleCharacters, x => _label.maxVisibleCharacters = x, dialogLine.Length, duration).SetEase(Ease.Linear);
            _isPlayingLine = true;
            var sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.AppendCallback(() =>
            {
                SetFace(face);
            });
            // The sound starts just before the typing tween and stops just after it, so completing
            // the sequence early also stops the sound.
            sequence.AppendCallback(PlayTextSound);
            sequence.Append(animationChars);
            sequence.AppendCallback(StopTextSound);
            sequence.AppendCallback(() =>
            {
                _isPlayingLine = false;
                OnLineFinishedDisplaying.Invoke();
            });
            sequence.Play();
            _lineSequence = sequence;
        }

        /// <summary>
        /// A value outside the four cases leaves the current sprite in place.
        /// </summary>
        private void SetFace(Face face)
        {
            switch (face)
            {
                case Face.Normal:
                    _face.sprite = _normalFaceSprite;
                    break;
                case Face.Happy:
                    _face.sprite = _happyFaceSprite;
                    break;
                case Face.Worried:
                    _face.sprite = _worriedFaceSprite;
                    break;
                case Face.Expectating:
                    _face.sprite = _expectatingFaceSprite;
                    break;
            }
        }

        private void PlayTextSound()
        {
            if (_audioSystem == null)
            {
                return;
            }
            // Played as a one-shot Sfx at full volume, and StopTextSound stops it by the same
            // name.
            _audioSystem.Play("dialog_text_write", AudioSystem.ECategory.Sfx, 1f, AudioSystem.EPlayMode.OneShot, AudioSystem.EPriority.Default);
        }

        private void StopTextSound()
        {
            if (_audioSystem == null)
            {
                return;
            }
            _audioSystem.Stop("dialog_text_write");
        }

        /// <summary>
        /// Exits in the reverse order of Show, taking 0.2 s per container, and does not check
        /// IsVisible first. The last callback zeroes the revealed characters, clears IsVisible and
        /// deactivates the object, then raises OnClose before the optional onFinished.
        /// </summary>
        public void Hide(System.Action onFinished = null)
        {
            var sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.AppendCallback(() =>
            {
                _isChangingVisibility = true;
            });
            sequence.Append(UIAnimations.HideVerticalOut(_messageContainer, .2f, -100, true));
            sequence.Append(UIAnimations.HideGroupFadeOut(_characterContainer, .2f));
            sequence.Append(UIAnimations.HideVerticalOut(_backgroundContainer, .2f, -100, false));
            sequence.AppendCallback(() =>
            {
                _isChangingVisibility = false;
                _label.maxVisibleCharacters = 0;
                IsVisible = false;
                gameObject.SetActive(false);
                OnClose.Invoke();
                onFinished?.Invoke();
            });
            sequence.Play();
        }

        /// <summary>
        /// While a line is still typing, the first click completes it and returns, and the next
        /// click raises OnLineDismissed.
        /// </summary>
        private void OnContinueButtonClicked()
        {
            if (_isChangingVisibility)
            {
                return;
            }
            if (_isPlayingLine && _lineSequence != null && !_lineSequence.IsComplete())
            {
                _lineSequence.Complete(true);
                return;
            }
            OnLineDismissed.Invoke();
        }

    }//class
}//namespace
