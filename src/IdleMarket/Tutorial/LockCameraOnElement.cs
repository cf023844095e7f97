/*
 * Locks the camera onto the given scene object, then ends the state immediately; the FSM variable
 * must hold an object.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class LockCameraOnElement : TutorialAction
    {
        public FsmGameObject SceneObject;

        public override void OnEnter()
        {
            TutorialSystem.LockCameraOnElement(SceneObject.Value);
            Finish();
        }
    }
}
