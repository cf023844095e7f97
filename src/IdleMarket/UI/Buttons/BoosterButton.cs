/*
 * Slides a booster button in and out through its CanvasGroup, using two flags so that only one
 * transition runs at a time. Each transition sets IsTransitioning at once and clears it, together
 * with IsVisible, in a callback added to the end of the animation sequence.
 */
using Zaltanix.IdleMarket.UI.Widgets;
using DG.Tweening;
using System;
using UnityEngine;

namespace Zaltanix.IdleMarket.UI.Buttons
{
    public class BoosterButton : MarketButton
    {
        public bool IsVisible { get; private set; }
        public bool IsTransitioning { get; private set; }

        public void Initialize()
        {
            // IsVisible is set to true first because Hide returns early when the button is not
            // visible; without it, the zero-length hide that starts the button hidden would be
            // skipped.
            IsVisible = true;
            Hide(0f);
        }

        public void Show(float duration = 0.2f, Action onFinished = null)
        {
            // A call made while the button is already shown, or while a transition is running, is
            // dropped rather than queued.
            if (IsVisible) return;
            if (IsTransitioning) return;

            var canvasGroup = GetComponent<CanvasGroup>();

            var sequence = UIAnimations.ShowHorizontalIn(canvasGroup, duration, -100);
            sequence.AppendCallback(() =>
            {
                IsVisible = true;
                IsTransitioning = false;

                onFinished?.Invoke();
            });

            // This flag is set only after the sequence is built, and it blocks any Show or Hide
            // until the appended callback clears it.
            IsTransitioning = true;
        }

        public void Hide(float duration = 0.2f, Action onFinished = null)
        {
            if (!IsVisible) return;
            if (IsTransitioning) return;

            var canvasGroup = GetComponent<CanvasGroup>();

            var sequence = UIAnimations.HideHorizontalOut(canvasGroup, duration, 100, false);
            sequence.AppendCallback(() =>
            {
                IsVisible = false;
                IsTransitioning = false;

                onFinished?.Invoke();
            });

            IsTransitioning = true;
        }
    }
}
