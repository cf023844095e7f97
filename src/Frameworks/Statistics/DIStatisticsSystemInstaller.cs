/*
 * Registers statistics services with Zenject: one shared StatisticsSystem under all its
 * interfaces, a factory that wraps a StatisticsDynamicModel in a Statistic, and one shared
 * StatisticsWarehouse serving as the store of Statistic.
 */
using Zaltanix.Core.Game.Base.Model.Statistics;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game.Warehouses;

using Zaltanix.Frameworks.MVC;
using Zenject;

namespace Zaltanix.Frameworks.Statistics
{
    public class DIStatisticsSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesAndSelf<StatisticsSystem>().To<StatisticsSystem>().AsSingle();
            Container.BindFactory<StatisticsDynamicModel, Statistic, Statistic.Factory>();
            Container.Bind<IWarehouse<Statistic>>().To<StatisticsWarehouse>().AsSingle();
        }
    }
    
    
    public class Statistic : IModel
    {
        public class Factory : Factory<StatisticsDynamicModel, Statistic>
        {}

        public Statistic(StatisticsDynamicModel data)
        {
            // Id is copied once here, so later assigning Data does not change Id.
            Id = data.id;
            
            Data = data;
        }

        public StatisticsDynamicModel Data { get; set; }

        public string Id { get; set; }
    }
}
