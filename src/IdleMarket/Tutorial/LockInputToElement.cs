/*
 * Locks input to the element named by the FSM string, then ends the state immediately.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class LockInputToElement : TutorialAction
    {
        public FsmString ElementName;

        public override void OnEnter()
        {
            TutorialSystem.LockInput(ElementName.Value);
            Finish();
        }
    }
}
