// Stand-in for DOTween (tweening library): DOTween, the static entry point (sequences, generic tweens, id operations).
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            TweenManager.Add(sequence);
            return sequence;
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Register(new ValueTweener<int>(getter, setter, endValue, duration,
                (from, to, t) => (int)System.Math.Round(from + (to - from) * (double)t)), null);
        }

        internal static T Register<T>(T tween, object target) where T : Tween
        {
            tween.target = target;
            TweenManager.Add(tween);
            return tween;
        }

        /// <summary>Pauses the running tweens with this id or target; returns how many.</summary>
        public static int Pause(object targetOrId)
        {
            int count = 0;
            foreach (Tween tween in Matching(targetOrId))
            {
                if (tween.isPlaying)
                {
                    tween.isPlaying = false;
                    count++;
                }
            }
            return count;
        }

        /// <summary>Resumes the paused tweens with this id or target; returns how many.</summary>
        public static int Play(object targetOrId)
        {
            int count = 0;
            foreach (Tween tween in Matching(targetOrId))
            {
                if (!tween.isPlaying && !tween.isComplete)
                {
                    tween.isPlaying = true;
                    count++;
                }
            }
            return count;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> matching = Matching(targetOrId);
            foreach (Tween tween in matching)
                tween.KillInternal(complete);
            return matching.Count;
        }

        public static int KillAll(bool complete = false)
        {
            Tween[] all = TweenManager.Active.ToArray();
            foreach (Tween tween in all)
                tween.KillInternal(complete);
            return all.Length;
        }

        /// <summary>Capacity is a pooling setting; this stand-in grows as needed.</summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
        }

        private static List<Tween> Matching(object targetOrId)
        {
            var result = new List<Tween>();
            if (targetOrId == null)
                return result;
            foreach (Tween tween in TweenManager.Active)
            {
                if (Equals(tween.id, targetOrId) || (tween.target != null && ReferenceEquals(tween.target, targetOrId)))
                    result.Add(tween);
            }
            return result;
        }
    }
}
