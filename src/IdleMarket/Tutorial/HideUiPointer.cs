/*
 * Hides the UI pointer and ends the state straight away.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
    public class HideUiPointer : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.HideUiPointer();
            Finish();
        }
    }
}
