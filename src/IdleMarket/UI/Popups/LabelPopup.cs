/*
 * An information popup with a localized title and description and one close action. Callers set
 * TitleKey and DescriptionKey, then show it; ShowInternal localizes both labels before the base
 * show animation so the new keys appear. On close, the base close handling runs first, then the
 * optional OnClose callback.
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
    public class LabelPopup : MarketPopup
    {
        #region Fields

        [SerializeField] private TextLocalize _titleLabel;

        [SerializeField] private TextLocalize _descriptionLabel;
       
        public Action OnClose;

        #endregion
        
        #region Properties

        /// <summary>
        /// Write-only; the label text changes only when Localize runs during ShowInternal.
        /// </summary>
        public string TitleKey
        {
            set => _titleLabel.key = value;
        }

        public string DescriptionKey
        {
            set => _descriptionLabel.key = value;
        }

        #endregion

        #region Methods

        protected override void SubscribeToEventsInternal()
        {
            // No logic here
        }

        protected override void UnSubscribeToEventsInternal()
        {
            // No Logic here
        }
        
        protected override void OnCloseButtonClickedInternal()
        {
            base.OnCloseButtonClickedInternal();

            OnClose?.Invoke();
        }

        protected override Sequence ShowInternal(float duration = 0.2f)
        {
            _titleLabel.Localize();
            _descriptionLabel.Localize();

            return base.ShowInternal(duration);
        }


        #endregion
    }
}
