// Stand-in for DOTween (tweening library): Tween, the base of tweeners and sequences, driven by engine time.
namespace DG.Tweening
{
    public abstract class Tween
    {
        /// <summary>Id used by DOTween.Pause/Play/Kill(id).</summary>
        public object id;
        /// <summary>Object the shortcut tweens (DOKill(target) kills it).</summary>
        public object target;

        internal Ease ease = Ease.OutQuad;

        internal TweenCallback onComplete;

        internal Sequence parent;
        internal bool isPlaying = true;
        internal bool isKilled;
        internal bool isComplete;
        internal bool hasStarted;
        internal bool suppressInnerCallbacks;

        private float _position;       // time since creation, on the tween's own clock

        /// <summary>Length of the tween.</summary>
        internal abstract float Duration { get; }

        internal bool IsNested
        {
            get { return parent != null; }
        }

        /// <summary>Applies the state at a position, going forward from the last one.</summary>
        internal abstract void Advance(float position);

        /// <summary>Called once when the tween first runs: tweeners read their start value.</summary>
        internal virtual void Startup()
        {
        }

        internal bool TargetIsGone
        {
            get
            {
                var unityObject = target as UnityEngine.Object;
                return target != null && unityObject == null;
            }
        }

        internal void UpdateRoot(float deltaTime)
        {
            if (isKilled || !isPlaying || isComplete || IsNested)
                return;

            if (TargetIsGone)
            {
                KillInternal(false);
                return;
            }

            Goto(_position + deltaTime);
        }

        /// <summary>Moves the tween to a time on its own clock and fires what lies on the way.</summary>
        internal void Goto(float position)
        {
            if (isKilled || isComplete)
                return;

            float duration = Duration;
            _position = position;

            if (!hasStarted)
            {
                hasStarted = true;
                Startup();
            }

            bool reachesEnd = position >= duration;
            Advance(reachesEnd ? duration : position);

            if (reachesEnd && !isKilled)
            {
                isComplete = true;
                Fire(onComplete);
                if (!IsNested)
                    KillInternal(false);
            }
        }

        internal void CompleteNow(bool withCallbacks)
        {
            if (isKilled || isComplete)
                return;

            suppressInnerCallbacks = !withCallbacks;
            Goto(Duration);
            suppressInnerCallbacks = false;
        }

        internal void KillInternal(bool complete)
        {
            if (isKilled)
                return;

            if (complete)
                CompleteNow(false);

            if (isKilled)
                return;

            isKilled = true;
            isPlaying = false;
            TweenManager.Remove(this);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback != null)
                callback();
        }
    }
}
