/*
 * Task that asks the video ad system to preload and completes when the callback fires, whether or
 * not the load succeeded.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.video
{
    public class TaskPreloadVideoAd : Task
    {
        [Inject] private VideoAdSystem _videoAdSystem;

        protected override void DoStart()
        {
            _videoAdSystem.PreloadVideo(OnAdReceived);
        }

        private void OnAdReceived (bool success)
        {
            Complete();
        }
    }
}
