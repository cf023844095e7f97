// Stand-in for DOTween (tweening library): the easing curves of the eases the tweens use (Linear runs straight).
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        private const float BackOvershoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;

            switch (ease)
            {
                case Ease.OutQuad: return t * (2f - t);
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutBack: { float f = t - 1f; return f * f * ((BackOvershoot + 1f) * f + BackOvershoot) + 1f; }
                default: return t;
            }
        }
    }
}
