/*
 * Builds the gameplay scene's dependency graph in the Zenject container. Scene objects assigned in
 * the inspector are bound as instances, and plain C# systems are created as singletons. Car and
 * generator objects are made through factories bound here. Systems marked NonLazy are constructed
 * when the container is built rather than on first injection, so they exist even if nothing
 * requests them. The call classes are bound with no scope, so each resolve yields a new request
 * object.
 */
namespace Zaltanix.IdleMarket
{
    using Zaltanix.IdleMarket.Boosters;
    using Zaltanix.IdleMarket.Boosters.Bus;
    using Zaltanix.IdleMarket.Boosters.Checkouts;
    using Zaltanix.IdleMarket.Boosters.Shops;
    using Zaltanix.IdleMarket.Cars;
    using Zaltanix.IdleMarket.Checkout;
    using Zaltanix.IdleMarket.Generators;
    using Calls;
    using Zaltanix.IdleMarket.Market;
    using Parking.MoneyVans;
    using Zaltanix.IdleMarket.PathFinding;
    using Zaltanix.IdleMarket.People;
    using Pool;
    using Quests;
    using Selection;
    using UI;
    using UnityEngine;
    using Utils;
    using Zenject;
    using PremiumResearch;
    using VIP;
    using Zaltanix.UnitWalk;

    public class DIGameplayInstaller : MonoInstaller<DIGameplayInstaller>
    {
        [SerializeField]
        private GameplaySystem _gameplaySystem;

        [SerializeField]
        private GameObjectPool _gameplayPool;

        [SerializeField]
        private UISystem _uiSystem;

        [SerializeField]
        private CheckoutSystem _checkoutSystem;

        [SerializeField]
        private CarSystem _carSystem;

        [SerializeField]
        private MarketSystem _marketSystem;

        [SerializeField]
        private MoneyVanSystem _moneyVanSystem;

        public override void InstallBindings()
        {
            Container.Bind<GameplaySystem>().FromInstance(_gameplaySystem);

            Container.Bind<PeopleSystem>().AsSingle().NonLazy();
            Container.Bind<VIPSystem>().AsSingle().NonLazy();
            Container.Bind<PathFindingSystem>().AsSingle().NonLazy();

            // The pool is registered under the id "gameplay", so consumers must inject it with
            // that id; an injection without the id does not match this binding.
            Container.Bind<GameObjectPool>().WithId("gameplay").FromInstance(_gameplayPool);

            Container.Bind<MarketSystem>().FromInstance(_marketSystem);
            // MarketAnalytics and the other AsSingle bindings are created by the container, which
            // fills their own dependencies from the bindings in this method.
            Container.Bind<MarketAnalytics>().AsSingle();

            Container.Bind<SelectSystem>().AsSingle();
            Container.Bind<UISystem>().FromInstance(_uiSystem);
            Container.Bind<CheckoutSystem>().FromInstance(_checkoutSystem);

            Container.Bind<CarSystem>().FromInstance(_carSystem);
            Container.Bind<MoneyVanSystem>().FromInstance(_moneyVanSystem);

            Container.Bind<QuestController>().AsSingle();

            Container.Bind<PremiumResearchController>().AsSingle();
            Container.Bind<PremiumResearchRuntimeModel>().AsSingle();

            Container.Bind<BoostersSystem>().AsSingle();
            // Lets BusBoosterSystem be resolved through any interface it implements as well as its
            // own type, with every such request sharing the single instance.
            Container.BindAllInterfacesAndSelf<BusBoosterSystem>().To<BusBoosterSystem>().AsSingle();
            Container.Bind<CheckoutsBoosterSystem>().AsSingle();
            Container.Bind<ShopsBoosterSystem>().AsSingle();

            // Each factory's Create takes a CarModel and a view and returns a controller; regular
            // and VIP cars use separate factory types.
            Container.BindFactory<CarModel, CarView, CarController, CarController.Factory>();
            Container.BindFactory<CarModel, CarVIPView, CarVIPController, CarVIPController.Factory>();

            // GeneratorModel.Factory.Create takes a GeneratorStaticModel and a MarketModel and
            // returns a new GeneratorModel.
            Container.BindFactory<GeneratorStaticModel, MarketModel, GeneratorModel, GeneratorModel.Factory>();

            Container.Bind<CallLevelUpPremium>();
            Container.Bind<VIP.Calls.CallCalculateVIPGems>();
            Container.Bind<CallConsumeBoost>();
            Container.Bind<CallClaimVideoPrize>();
            Container.Bind<CallMultiplyEarnings>();
            Container.Bind<CallRefreshSession>();

            Container.Bind<ReviewSystem>().AsSingle().NonLazy();
            // As a NonLazy singleton, one UnitWalkSystem and its native buffers are shared by
            // every consumer from the moment the container is built.
            Container.Bind<UnitWalkSystem>().AsSingle().NonLazy();
        }
    }
}
