/*
 * A yes/no popup. Callers set the title and description localization keys and assign OnAccept and
 * OnCancel, then show it. ShowInternal localizes both labels first, so keys set just before
 * showing take effect, and then runs the base animation. The accept button sets HasAccepted to
 * true and fires OnAccept. The close-button override sets it to false and fires OnCancel, so
 * HasAccepted holds the last choice made.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Zenject;

using zaltanix.corebase.user;
using zaltanix.ui;

using Zaltanix.IdleMarket.UI.Buttons;

namespace Zaltanix.IdleMarket.UI.Popups
{
    public class BinaryChoicePopup : MarketPopup
    {
        #region Fields

        [SerializeField] private TextLocalize _titleLabel;

        [SerializeField] private TextLocalize _descriptionLabel;

        [SerializeField] private MarketButton _acceptButton;

        [SerializeField] private MarketButton _cancelButton;

        /// <summary>
        /// Public delegate fields, so any caller may replace or clear them; both may be null
        /// because they are invoked with ?.
        /// </summary>
        public Action OnAccept;

        public Action OnCancel;

        #endregion
        
        #region Properties

        /// <summary>
        /// Write-only: setting the key does not change the shown text until Localize runs in
        /// ShowInternal.
        /// </summary>
        public string TitleKey
        {
            set => _titleLabel.key = value;
        }

        public string DescriptionKey
        {
            set => _descriptionLabel.key = value;
        }

        public bool HasAccepted { get; private set;}

        #endregion

        #region Methods

        protected override void SubscribeToEventsInternal()
        {
            _acceptButton.onClick.AddListener(OnAcceptClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _acceptButton.onClick.RemoveListener(OnAcceptClicked);
        }

        protected override Sequence ShowInternal(float duration = 0.2f)
        {
            _titleLabel.Localize();
            _descriptionLabel.Localize();

            return base.ShowInternal(duration);
        }

        private void OnAcceptClicked()
        {
            HasAccepted = true;
            OnAccept?.Invoke();
        }

        /// <summary>
        /// The base implementation is not called here, so only the flag and OnCancel run on close.
        /// </summary>
        protected override void OnCloseButtonClickedInternal()
        {
            HasAccepted = false;
            OnCancel?.Invoke();
        }

        #endregion
    }
}
