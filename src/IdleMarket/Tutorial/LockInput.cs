/*
 * Locks input through the tutorial system using a fixed literal element name, then ends the state.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
    public class LockInput : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.LockInput("perrito_bonito_123");
            Finish();
        }
    }
}
