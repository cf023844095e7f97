/*
 * Shows the black cover over the given duration, ending the state when the fade reports done.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class ShowBlackCover : TutorialAction
    {
		public FsmFloat Duration;

        public override void OnEnter()
        {
            TutorialSystem.ShowBlackCover(Duration.Value, Finish);
        }
    }
}
