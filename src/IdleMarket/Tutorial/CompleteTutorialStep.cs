/*
 * Marks one step of the chosen tutorial as completed through the tutorial system, then ends the
 * state at once.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    [Tooltip("Completes a step of the tutorial")]
    public class CompleteTutorialStep : TutorialAction
    {
        public ETutorial Tutorial;
        public FsmInt Step;

        public override void OnEnter()
        {
            TutorialSystem.CompleteStep(Tutorial, Step.Value);
            Finish();
        }
    }
}
