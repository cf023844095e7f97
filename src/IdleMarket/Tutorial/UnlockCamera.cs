/*
 * On entering, has the tutorial system unlock the camera, then finishes.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
    public class UnlockCamera : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.UnlockCamera();
            Finish();
        }
    }
}
