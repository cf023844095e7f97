/*
 * On entering, calls the tutorial system's scene-element camera unlock, then finishes right away.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
    public class UnlockCameraFromSceneElement : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.UnlockCameraFromSceneElement();

            Finish();
        }
    }
}
