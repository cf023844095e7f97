/*
 * Base category for iOS-only FSM state actions; it adds no members.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Utils.iOS
{
    [ActionCategory("iOS")]
    public abstract class iOSAction : FsmStateAction
    {

    }
}
