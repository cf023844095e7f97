// Stand-in for UnityEngine.Video (Unity engine): VideoPlayer with no decoder: Prepare reports an error on the next frame.
namespace UnityEngine.Video
{
    public enum VideoRenderMode { RenderTexture = 2 }

    public enum VideoSource { Url = 1 }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler prepareCompleted;
        public event ErrorEventHandler errorReceived;

        public VideoRenderMode renderMode { get; set; }
        public VideoSource source { get; set; }
        public string url { get; set; }
        public bool isLooping { get; set; }

        public void Prepare()
        {
            Engine.Poll(() =>
            {
                if (this != null) errorReceived?.Invoke(this, "No video decoder: cannot play " + url);
                return true;
            }, null);
        }

        /// <summary>
        /// Unity starts and stops playback; here both do nothing, and prepareCompleted is never
        /// raised.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }
}
