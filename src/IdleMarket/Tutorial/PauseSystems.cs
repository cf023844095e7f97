/*
 * Pauses the game systems through the tutorial system, then ends the state.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
    public class PauseSystems : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.PauseSystems();
            Finish();
        }
    }
}
