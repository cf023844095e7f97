/*
 * On entering, has the tutorial system unlock input, then finishes immediately.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
    public class UnlockInput : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.UnlockInput();
            Finish();
        }
    }
}
