// Stand-in for DOTween (tweening library): control of one tween (Play, Kill, Complete, IsComplete).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && !t.isKilled && !t.IsNested)
                t.isPlaying = true;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null && !t.IsNested)
                t.KillInternal(complete);
        }

        /// <summary>Jumps to the end: OnComplete fires; a Sequence's inner callbacks fire only with withCallbacks.</summary>
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (t != null && !t.IsNested)
                t.CompleteNow(withCallbacks);
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.isComplete;
        }
    }
}
