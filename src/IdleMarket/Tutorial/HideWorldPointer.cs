/*
 * Hides the world pointer, ending the state from its completion callback.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
    public class HideWorldPointer : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.HideWorldPointer(Finish);
        }
    }
}
