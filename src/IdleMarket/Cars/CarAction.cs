/*
 * Base for PlayMaker car actions; Zenject injects the market and car systems for derived actions.
 */
using Zaltanix.IdleMarket.Market;
using HutongGames.PlayMaker;
using Zenject;

namespace Zaltanix.IdleMarket.Cars
{
    [ActionCategory("Zaltanix/Car")]
    public abstract class CarAction : FsmStateAction
    {
        [Inject] protected MarketSystem MarketSystem { get; private set; }
        [Inject] protected CarSystem CarSystem { get; private set; }
    }
}
