/*
 * Unlocks input before finishing the chosen tutorial, so the player is never left locked out, then
 * ends the state.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    [Title("Finish Tutorial")]
    public class FinishTutorial : TutorialAction
    {
        public ETutorial Tutorial;

        public override void OnEnter()
        {
            TutorialSystem.UnlockInput();
            TutorialSystem.FinishTutorial(Tutorial);
            Finish();
        }
    }
}
