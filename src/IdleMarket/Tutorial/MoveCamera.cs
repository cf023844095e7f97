/*
 * Moves the camera to a world focus point over the given duration, ending the state only when the
 * move reports done.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class MoveCamera : TutorialAction
    {
        public FsmVector3 FocusPoint;
        public FsmFloat Duration;

        public override void OnEnter()
        {
            TutorialSystem.MoveCamera(FocusPoint.Value, Duration.Value, Finish);
        }
    }
}
