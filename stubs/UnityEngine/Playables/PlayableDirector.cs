// Stand-in for UnityEngine.Playables (Unity engine): PlayableDirector, which plays no timeline: it runs for its duration of simulated time, then stops.
using System;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        private int _playId;

        public event Action<PlayableDirector> stopped;

        public double time { get; set; }

        // The timeline's length; the host sets it, as no timeline asset is read here.
        public double duration { get; set; }

        public void Play()
        {
            int id = ++_playId;
            time = 0;
            Engine.Poll(() =>
            {
                if (this == null || id != _playId) return true;
                time += Time.deltaTime;
                if (time < duration) return false;
                Stop();
                return true;
            }, null);
        }

        public void Stop()
        {
            _playId++;
            time = 0;
            stopped?.Invoke(this);
        }
    }
}
