/*
 * Wires seasons: factories that build Season and SeasonReward objects typed as their interfaces,
 * plus one shared instance each of the two warehouses and SeasonSystem, reachable through their
 * own type and every interface they implement.
 */
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.System;
using Zaltanix.Game.Scripts.Warehouses;
using Zenject;

namespace Zaltanix.Assets.Game.Scripts.Installers
{
    public class DISeasonsInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindFactory<ISeason, SeasonFactory>().To<Season>();
            Container.BindFactory<ISeasonReward, SeasonRewardFactory>().To<SeasonReward>();
            
            Container.BindAllInterfacesAndSelf<SeasonsWarehouse>().To<SeasonsWarehouse>().AsSingle();
            Container.BindAllInterfacesAndSelf<SeasonRewardsWarehouse>().To<SeasonRewardsWarehouse>().AsSingle();
            Container.BindAllInterfacesAndSelf<SeasonSystem>().To<SeasonSystem>().AsSingle();
        }
    }
}
