/*
 * Resumes the game systems through the tutorial system, then ends the state.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
    public class ResumeSystems : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.ResumeSystems();
            Finish();
        }
    }
}
