/*
 * Hides the tutorial dialog and ends the state from its completion callback.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
    public class HideDialog : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.HideDialog(Finish);
        }
    }
}
