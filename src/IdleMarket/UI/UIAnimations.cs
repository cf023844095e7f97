using System;
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Shared show and hide animations of the market screens. Each returns a sequence with the
    /// "UI" id that callers can append to or nest. Moves are relative to the element's resting
    /// anchored position, which is restored at the end of every hide, so repeated show and hide
    /// cycles never drift.
    /// </summary>
    public static class UIAnimations
    {
        private const string ID = "UI";

        /// <summary>
        /// The header drops in from above while the contents rise in from below.
        /// </summary>
        public static Sequence ShowMenu(CanvasGroup header, CanvasGroup[] contents, float duration)
        {
            var sequence = DOTween.Sequence().SetId(ID);
            sequence.Append(ShowVerticalIn(header, duration, 100f));
            foreach (var content in contents)
            {
                sequence.Join(ShowVerticalIn(content, duration, -100f));
            }

            return sequence;
        }

        /// <summary>
        /// The reverse of ShowMenu. The groups stay active; the menu deactivates itself.
        /// </summary>
        public static Sequence HideMenu(CanvasGroup header, CanvasGroup[] contents, float duration)
        {
            var sequence = DOTween.Sequence().SetId(ID);
            sequence.Append(HideVerticalOut(header, duration, 100f));
            foreach (var content in contents)
            {
                sequence.Join(HideVerticalOut(content, duration, -100f));
            }

            return sequence;
        }

        /// <summary>
        /// Activates the group, places it offset units away along x and slides it back while it
        /// fades in.
        /// </summary>
        public static Sequence ShowHorizontalIn(this CanvasGroup group, float duration, float offset)
        {
            return MoveIn(group, duration, new Vector2(offset, 0f));
        }

        public static Sequence HideHorizontalOut(this CanvasGroup group, float duration, float offset, bool deactivate)
        {
            return MoveOut(group, duration, new Vector2(offset, 0f), deactivate);
        }

        public static Sequence ShowVerticalIn(this CanvasGroup group, float duration, float offset)
        {
            return MoveIn(group, duration, new Vector2(0f, offset));
        }

        public static Sequence HideVerticalOut(this CanvasGroup group, float duration, float offset, bool deactivate = false)
        {
            return MoveOut(group, duration, new Vector2(0f, offset), deactivate);
        }

        public static Sequence ShowGroupFadeIn(CanvasGroup group, float duration)
        {
            var sequence = DOTween.Sequence().SetId(ID);
            sequence.AppendCallback(() => group.gameObject.SetActive(true));
            sequence.Append(DOTweenModuleUI.DOFade(group, 1f, duration));
            return sequence;
        }

        public static Sequence HideGroupFadeOut(CanvasGroup group, float duration)
        {
            var sequence = DOTween.Sequence().SetId(ID);
            sequence.Append(DOTweenModuleUI.DOFade(group, 0f, duration));
            return sequence;
        }

        /// <summary>
        /// The page leaves to the right, onMiddle swaps its content while it is hidden, and it
        /// comes back from the left. Each half takes half the duration.
        /// </summary>
        public static Sequence PaginateToRight(CanvasGroup page, float duration, Action onMiddle)
        {
            return Paginate(page, duration, 100f, onMiddle);
        }

        /// <summary>
        /// The mirror of PaginateToRight: the page leaves to the left and comes back from the right.
        /// </summary>
        public static Sequence PaginateToLeft(CanvasGroup page, float duration, Action onMiddle)
        {
            return Paginate(page, duration, -100f, onMiddle);
        }

        private static Sequence Paginate(CanvasGroup page, float duration, float offset, Action onMiddle)
        {
            var rect = page.GetComponent<RectTransform>();
            var rest = rect.anchoredPosition;
            float half = duration * 0.5f;

            var sequence = DOTween.Sequence().SetId(ID);
            sequence.Append(DOTweenModuleUI.DOAnchorPosX(rect, rest.x + offset, half));
            sequence.Join(DOTweenModuleUI.DOFade(page, 0f, half));
            sequence.AppendCallback(() =>
            {
                onMiddle?.Invoke();
                rect.anchoredPosition = new Vector2(rest.x - offset, rest.y);
            });
            sequence.Append(DOTweenModuleUI.DOAnchorPosX(rect, rest.x, half));
            sequence.Join(DOTweenModuleUI.DOFade(page, 1f, half));
            return sequence;
        }

        private static Sequence MoveIn(CanvasGroup group, float duration, Vector2 offset)
        {
            var rect = group.GetComponent<RectTransform>();
            var rest = rect.anchoredPosition;

            var sequence = DOTween.Sequence().SetId(ID);
            sequence.AppendCallback(() =>
            {
                group.gameObject.SetActive(true);
                group.alpha = 0f;
                rect.anchoredPosition = rest + offset;
            });
            sequence.Append(DOTweenModuleUI.DOAnchorPos(rect, rest, duration));
            sequence.Join(DOTweenModuleUI.DOFade(group, 1f, duration));
            return sequence;
        }

        private static Sequence MoveOut(CanvasGroup group, float duration, Vector2 offset, bool deactivate)
        {
            var rect = group.GetComponent<RectTransform>();
            var rest = rect.anchoredPosition;

            var sequence = DOTween.Sequence().SetId(ID);
            sequence.Append(DOTweenModuleUI.DOAnchorPos(rect, rest + offset, duration));
            sequence.Join(DOTweenModuleUI.DOFade(group, 0f, duration));
            sequence.AppendCallback(() =>
            {
                rect.anchoredPosition = rest;
                if (deactivate)
                    group.gameObject.SetActive(false);
            });
            return sequence;
        }
    }
}
