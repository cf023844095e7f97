/*
 * Finds an active scene object by name and shows the UI pointer over it with a 2D offset. A
 * missing object only logs an error, and the state ends either way, so the FSM never stalls on a
 * bad name.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class ShowUiPointerOverElement : TutorialAction
    {
        public FsmString ElementName;
        public FsmVector2 Offset;

        public override void OnEnter()
        {
            GameObject obj = GameObject.Find(ElementName.Value);

            if (obj != null)
            {
                TutorialSystem.ShowUiPointer(obj, Offset.Value);
            }
            else
            {
                Debug.LogError("Unable to find object with name " + ElementName.Value);
            }

            Finish();
        }
    }
}
