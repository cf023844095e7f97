// Stand-in for DOTween (tweening library): the UI module (CanvasGroup/Graphic fades, RectTransform anchors, ScrollRect positions).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Register(new ValueTweener<float>(() => target.alpha, x => target.alpha = x,
                endValue, duration, Mathf.LerpUnclamped), target);
        }

        /// <summary>Fades the color alpha of any Graphic (Image, Text, TextMeshPro labels).</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Register(new ValueTweener<float>(() => target.color.a, a =>
            {
                Color color = target.color;
                color.a = a;
                target.color = color;
            }, endValue, duration, Mathf.LerpUnclamped), target);
        }

        /// <summary>
        /// Every `snapping` flag in this module (DOAnchorPos, DOAnchorPosX, DOAnchorPosY,
        /// DOHorizontalNormalizedPos) is ignored here. In DOTween, true rounds the tweened values
        /// to whole numbers.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Register(new ValueTweener<Vector2>(() => target.anchoredPosition, x => target.anchoredPosition = x,
                endValue, duration, (from, to, t) => from + (to - from) * t), target);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Register(new ValueTweener<float>(() => target.anchoredPosition.x, x =>
            {
                Vector2 position = target.anchoredPosition;
                position.x = x;
                target.anchoredPosition = position;
            }, endValue, duration, Mathf.LerpUnclamped), target);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Register(new ValueTweener<float>(() => target.anchoredPosition.y, y =>
            {
                Vector2 position = target.anchoredPosition;
                position.y = y;
                target.anchoredPosition = position;
            }, endValue, duration, Mathf.LerpUnclamped), target);
        }

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Register(new ValueTweener<float>(() => target.horizontalNormalizedPosition,
                x => target.horizontalNormalizedPosition = x, endValue, duration, Mathf.LerpUnclamped), target);
        }
    }
}
