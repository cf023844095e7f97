// Stand-in for DOTween (tweening library): Transform shortcuts (DOMove, DOMoveY, DOScale, DOJump, DORotate, DOLookAt) and DOKill.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Every `snapping` flag in these shortcuts (DOMove, DOMoveY, DOJump) is ignored here. In
        /// DOTween, true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Register(new ValueTweener<Vector3>(() => target.position, x => target.position = x,
                endValue, duration, Vector3.LerpUnclamped), target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Register(new ValueTweener<float>(() => target.position.y, y =>
            {
                Vector3 position = target.position;
                position.y = y;
                target.position = position;
            }, endValue, duration, Mathf.LerpUnclamped), target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Register(new ValueTweener<Vector3>(() => target.localScale, x => target.localScale = x,
                endValue, duration, Vector3.LerpUnclamped), target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion start = Quaternion.identity;
            Quaternion end = Quaternion.Euler(endValue);
            return DOTween.Register(new ActionTweener(() => start = target.rotation,
                t => target.rotation = Quaternion.Slerp(start, end, t), duration), target);
        }

        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            Quaternion start = Quaternion.identity;
            Quaternion end = Quaternion.identity;
            return DOTween.Register(new ActionTweener(() =>
            {
                start = target.rotation;
                Vector3 direction = towards - target.position;
                end = direction == Vector3.zero ? start : Quaternion.LookRotation(direction);
            }, t => target.rotation = Quaternion.Slerp(start, end, t), duration), target);
        }

        /// <summary>Moves to endValue in a straight line while jumping numJumps times jumpPower high.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            if (numJumps < 1)
                numJumps = 1;

            Vector3 start = Vector3.zero;
            var jump = new ActionTweener(() => start = target.position, t =>
            {
                float jumpProgress = t * numJumps % 1f;
                if (t >= 1f)
                    jumpProgress = 0f;
                Vector3 position = Vector3.LerpUnclamped(start, endValue, t);
                position.y += jumpPower * 4f * jumpProgress * (1f - jumpProgress);
                target.position = position;
            }, duration);
            jump.ease = Ease.Linear;

            Sequence sequence = DOTween.Sequence();
            sequence.target = target;
            DOTween.Register(jump, target);
            sequence.AppendTween(jump);
            return sequence;
        }

        /// <summary>Kills the running tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
