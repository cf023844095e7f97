// Stand-in for DOTween (tweening library): settings and Sequence building (SetId, SetEase, OnComplete, Append, Join, Insert…).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null)
                t.id = id;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
                t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
                t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && t != null && s.CanBeChanged(t))
                s.AppendTween(t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null && t != null && s.CanBeChanged(t))
                s.JoinTween(t);
            return s;
        }

        /// <summary>
        /// Unlike DOTween, this Insert does not set the point a following Join starts at (see
        /// JoinTween).
        /// </summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && t != null && s.CanBeChanged(t))
                s.InsertTween(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.CanBeChanged(null))
                s.AppendInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && callback != null && s.CanBeChanged(null))
                s.InsertCallback(s.Duration, callback);
            return s;
        }
    }
}
