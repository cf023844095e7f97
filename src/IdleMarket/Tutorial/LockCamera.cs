/*
 * Locks the camera through the tutorial system, then ends the state.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
    public class LockCamera : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.LockCamera();
            Finish();
        }
    }
}
