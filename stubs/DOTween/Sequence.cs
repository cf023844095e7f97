// Stand-in for DOTween (tweening library): Sequence, a timeline of tweens, intervals and callbacks.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool callbackFired;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _duration;
        private float _lastAppendStart;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        internal bool CanBeChanged(Tween nested)
        {
            if (hasStarted || isKilled)
            {
                UnityEngine.Debug.LogWarning("DOTween: a Sequence cannot be changed after it has started or been killed");
                return false;
            }

            if (nested != null && (nested.IsNested || nested.hasStarted || nested.isKilled || nested == this))
            {
                UnityEngine.Debug.LogWarning("DOTween: a tween can be added to a Sequence only once and before it runs");
                return false;
            }

            return true;
        }

        internal void InsertTween(float atPosition, Tween tween)
        {
            TweenManager.Remove(tween);
            tween.parent = this;

            Add(new Item { start = atPosition, tween = tween });
            if (atPosition + tween.Duration > _duration)
                _duration = atPosition + tween.Duration;
        }

        internal void AppendTween(Tween tween)
        {
            _lastAppendStart = _duration;
            InsertTween(_duration, tween);
        }

        internal void JoinTween(Tween tween)
        {
            // Only Append moves the join point here, so a Join after Insert, AppendInterval or
            // AppendCallback starts with the last appended tween. DOTween joins at the time of
            // whatever was added last.
            InsertTween(_lastAppendStart, tween);
        }

        internal void AppendInterval(float interval)
        {
            _duration += interval;
        }

        internal void InsertCallback(float atPosition, TweenCallback callback)
        {
            Add(new Item { start = atPosition, callback = callback });
            if (atPosition > _duration)
                _duration = atPosition;
        }

        private void Add(Item item)
        {
            // Kept ordered by start time; items with the same start keep the order they were added in.
            int index = _items.Count;
            while (index > 0 && _items[index - 1].start > item.start)
                index--;
            _items.Insert(index, item);
        }

        /// <summary>
        /// The Sequence's own ease is never applied here: positions map straight onto the items, so
        /// SetEase on a Sequence has no effect. In DOTween, SetEase on a Sequence eases its whole
        /// timeline.
        /// </summary>
        internal override void Advance(float position)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (isKilled)
                    return;

                Item item = _items[i];
                if (item.start > position)
                    break;

                if (item.callback != null)
                {
                    if (!item.callbackFired)
                    {
                        item.callbackFired = true;
                        if (!suppressInnerCallbacks)
                            Fire(item.callback);
                    }
                }
                else
                {
                    float local = position - item.start;
                    float total = item.tween.Duration;
                    item.tween.suppressInnerCallbacks = suppressInnerCallbacks;
                    item.tween.Goto(local > total ? total : local);
                }
            }
        }
    }
}
