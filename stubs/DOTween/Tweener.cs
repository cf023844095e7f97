// Stand-in for DOTween (tweening library): Tweener, a tween that moves one value from its start to an end value.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal float duration;

        internal override float Duration
        {
            get { return duration; }
        }

        internal override void Advance(float position)
        {
            if (TargetIsGone)
                return;

            float t = duration > 0f ? position / duration : 1f;
            Apply(EaseCurves.Evaluate(ease, t));
        }

        /// <summary>Sets the value at an eased progress from 0 (start) to 1 (end).</summary>
        internal abstract void Apply(float progress);
    }

    /// <summary>Moves a value read by a getter to an end value through a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly T _endValue;
        private readonly Func<T, T, float, T> _interpolate;
        private T _startValue;

        public ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> interpolate)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _interpolate = interpolate;
            this.duration = duration;
        }

        internal override void Startup()
        {
            _startValue = _getter();
        }

        internal override void Apply(float progress)
        {
            _setter(progress >= 1f ? _endValue : _interpolate(_startValue, _endValue, progress));
        }
    }

    /// <summary>Runs a custom step function from 0 to 1 (jumps), after reading its start state.</summary>
    internal sealed class ActionTweener : Tweener
    {
        private readonly Action _startup;
        private readonly Action<float> _step;

        public ActionTweener(Action startup, Action<float> step, float duration)
        {
            _startup = startup;
            _step = step;
            this.duration = duration;
        }

        internal override void Startup()
        {
            if (_startup != null)
                _startup();
        }

        internal override void Apply(float progress)
        {
            _step(progress);
        }
    }
}
