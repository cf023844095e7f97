// Stand-in for DOTween (tweening library): Tween, the base of tweeners and sequences, driven by engine time.
namespace DG.Tweening
{
    public abstract class Tween
    {
        /// <summary>Id used by DOTween.Pause/Play/Kill(id).</summary>
        public object id;
        /// <summary>Object the shortcut tweens (DOKill(target) kills it).</summary>
        public object target;

        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;

        internal TweenCallback onComplete;

        internal Sequence parent;
        internal bool isPlaying = true;
        internal bool isKilled;
        internal bool isComplete;
        internal bool hasStarted;
        internal bool suppressInnerCallbacks;

        private float _position;       // time since creation, on the tween's own clock
        private int _completedLoops;

        /// <summary>Length of one loop.</summary>
        internal abstract float LoopDuration { get; }

        /// <summary>Length of every loop (infinite loops count once).</summary>
        internal float TotalDuration
        {
            get { return LoopDuration * (loops < 0 ? 1 : loops); }
        }

        internal bool IsNested
        {
            get { return parent != null; }
        }

        /// <summary>Applies the state at a position inside the current loop, going forward from the last one.</summary>
        internal abstract void AdvanceLoop(float loopPosition, int loopIndex);

        /// <summary>Starts a new loop: the next AdvanceLoop begins again from 0.</summary>
        internal abstract void BeginLoop(int loopIndex);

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

            float duration = LoopDuration;
            int loopCount = duration <= 0f ? 1 : loops;   // -1: loops for ever

            _position = position;

            if (!hasStarted)
            {
                hasStarted = true;
                Startup();
                BeginLoop(0);
            }

            bool reachesEnd = loopCount > 0 && position >= duration * loopCount;
            int loopIndex = reachesEnd ? loopCount - 1 : (duration > 0f ? (int)(position / duration) : 0);

            while (_completedLoops < loopIndex)
            {
                AdvanceLoop(duration, _completedLoops);
                _completedLoops++;
                BeginLoop(_completedLoops);
            }

            AdvanceLoop(reachesEnd ? duration : position - loopIndex * duration, loopIndex);

            if (reachesEnd && !isKilled)
            {
                isComplete = true;
                Fire(onComplete);
                if (!IsNested)
                    KillInternal(false);
            }
        }

        /// <summary>Back to the start of the first loop (a Sequence rewinds what it holds).</summary>
        internal void Rewind()
        {
            _position = 0f;
            _completedLoops = 0;
            isComplete = false;
            OnRewind();
        }

        internal virtual void OnRewind()
        {
        }

        internal void CompleteNow(bool withCallbacks)
        {
            if (isKilled || isComplete)
                return;

            if (loops < 0)
                loops = _completedLoops + 1;

            suppressInnerCallbacks = !withCallbacks;
            Goto(TotalDuration);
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
