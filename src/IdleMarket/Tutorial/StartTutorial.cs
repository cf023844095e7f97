/*
 * On entering, starts the tutorial chosen in the Tutorial field, then finishes at once.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    [Title("Start Tutorial")]
    public class StartTutorial : TutorialAction
    {
        public ETutorial Tutorial;

        public override void OnEnter()
        {
            TutorialSystem.StartTutorial(Tutorial);
            Finish();
        }
    }
}
