/*
 * Ends the FSM state as soon as it is entered, with nothing else done.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
    public class PauseCarsSpawning : TutorialAction
    {
        public override void OnEnter()
        {
            Finish();
        }
    }
}
