/*
 * Moves the camera to the given scene object's current position over the duration; the state ends
 * from the move's completion callback.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class MoveCameraOverElement : TutorialAction
    {
        public FsmGameObject SceneObject;
        public FsmFloat Duration;

        public override void OnEnter()
        {
            TutorialSystem.MoveCamera(SceneObject.Value.transform.position, Duration.Value, Finish);
        }
    }
}
