/*
 * Startup task that initializes the video ad system and completes at once.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.video
{
    public class TaskInitVideoAds : Task
    {
        [Inject] private VideoAdSystem _videoAdSystem;

        protected override void DoStart ()
        {
            _videoAdSystem.Initialize();
            Complete ();
        }
    }
}
