/*
 * Registers the market models, the save system and the call factories in the Zenject container.
 */
using Zaltanix.IdleMarket.Calls;
using Zaltanix.IdleMarket.Saves;
using Zenject;

namespace Zaltanix.IdleMarket.Model
{
    public class DiMarketDataInstaller : MonoInstaller
    {
        public SaveSystem saveSystem;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesAndSelf<MarketGameStaticModel>().To<MarketGameStaticModel>().AsSingle().NonLazy();
            // The dynamic model is built once under the id "localplayer", and the next binding
            // resolves unnamed requests to that same instance, so both ways of injecting share one
            // object. NonLazy creates it when the container starts.
            Container.BindAllInterfacesAndSelf<MarketGameDynamicModel>().WithId("localplayer").To<MarketGameDynamicModel>().AsSingle().NonLazy();
            Container.BindAllInterfacesAndSelf<MarketGameDynamicModel>().To<MarketGameDynamicModel>().FromResolve("localplayer");

            Container.Bind<SaveSystem>().FromInstance(saveSystem).AsSingle();
            Container.BindFactory<CallSaveData, CallSaveData.Factory>().NonLazy();
            Container.BindFactory<CallLoadData, CallLoadData.Factory>().NonLazy();
            Container.BindFactory<CallClaimInapp, CallClaimInapp.Factory>().NonLazy();
        }
    }
}
