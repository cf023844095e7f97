/*
 * Base for Android FSM actions; Zenject injects the shared ReviewSystem into its property.
 */
using HutongGames.PlayMaker;
using Zenject;

namespace Zaltanix.IdleMarket.Utils.Android
{
    [ActionCategory("Android")]
    public abstract class AndroidActions : FsmStateAction
    {
        [Inject] protected ReviewSystem ReviewSystem { get; private set; }
    }
}
