using System;
using UnityEngine;

namespace zaltanix.video
{
    /// <summary>
    /// Base of the components that play rewarded videos through an ad network. The network's
    /// answers come back through the actions: OnVideoFinishedAction(provider, rewarded) when the
    /// video closes, OnVideoPlaybackFailed when it cannot play, and OnVideoReceivedAction or
    /// OnVideoNotReceivedAction when the availability changes. Destroying the component disposes it.
    /// </summary>
    public abstract class VideoAdProvider : MonoBehaviour, IVideoAdProvider
    {
        public Action<string, bool> OnVideoFinishedAction;
        public Action OnVideoReceivedAction;
        public Action OnVideoNotReceivedAction;
        public Action OnVideoPlaybackFailed;
        public Action OnOfferwallOpened;
        public Action OnOfferwallClosed;

        public EProvider AdProvider { get; protected set; } = EProvider.None;

        public abstract string UserId { set; }

        public virtual bool IsVideoAvailable { get; protected set; }

        public abstract void Initialize();

        public abstract void Dispose();

        public abstract void PreloadVideo();

        public abstract bool ShowVideo();

        public abstract bool ShowOfferWall();

        public abstract bool IsOfferwallAvailable();

        // the network's callbacks end with the component
        private void OnDestroy()
        {
            Dispose();
        }
    }
}
