// Stand-in for UnityEngine.Playables (Unity engine): PlayableDirector, which plays no timeline: it runs for its duration of simulated time, then stops.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1 }

    public class PlayableAsset : ScriptableObject
    {
        public virtual double duration { get { return 0; } }
    }

    public class PlayableDirector : Behaviour
    {
        private int _playId;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get; set; }
        public PlayState state { get; private set; }
        public double time { get; set; }

        // The timeline's length; the host may set it, as no timeline asset is read here.
        public double duration { get { return _duration ?? playableAsset?.duration ?? 0; } set { _duration = value; } }
        private double? _duration;

        public void Play()
        {
            int id = ++_playId;
            state = PlayState.Playing;
            time = 0;
            played?.Invoke(this);
            Engine.Poll(() =>
            {
                if (this == null || id != _playId) return true;
                if (state != PlayState.Playing) return false;
                time += Time.deltaTime;
                if (time < duration) return false;
                Stop();
                return true;
            }, null);
        }

        public void Pause() { if (state == PlayState.Playing) { state = PlayState.Paused; paused?.Invoke(this); } }
        public void Resume() { state = PlayState.Playing; }

        public void Stop()
        {
            _playId++;
            state = PlayState.Paused;
            time = 0;
            stopped?.Invoke(this);
        }

        public void Evaluate() { }
    }
}
