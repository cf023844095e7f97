/*
 * PlayMaker action that turns off car spawning when its state is entered, then finishes at once.
 */
using Zaltanix.IdleMarket.Cars;
using HutongGames.PlayMaker;
using Zenject;

namespace Zaltanix.IdleMarket.Cars
{
    public class DisableCarSpawning : CarAction
    {
        public override void OnEnter()
        {
            MarketSystem.DisableCarSpawn();
            Finish();
        }
    }
}
