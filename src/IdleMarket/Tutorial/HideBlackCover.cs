/*
 * Fades out the black cover over the given duration and ends the state when the fade reports done.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class HideBlackCover : TutorialAction
    {
		public FsmFloat Duration;

        public override void OnEnter()
        {
            TutorialSystem.HideBlackCover(Duration.Value, Finish);
        }
    }
}
