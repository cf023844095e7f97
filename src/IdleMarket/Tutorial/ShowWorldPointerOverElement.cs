/*
 * Places the world pointer at the scene element's position plus a 3D offset. It ends the state
 * when the pointer reports done; the element must be set.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class ShowWorldPointerOverElement : TutorialAction
    {
        public FsmGameObject SceneElement;
        public FsmVector3 Offset;

        public override void OnEnter()
        {
            Vector3 position = SceneElement.Value.transform.position + Offset.Value;
            TutorialSystem.ShowWorldPointer(position, Finish);
        }
    }
}
