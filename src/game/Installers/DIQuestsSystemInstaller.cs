/*
 * Wires quests: factories that build a Quest or QuestGroup from a static and a dynamic model, a
 * warehouse for each reachable by interface and by its own type, and an eagerly created
 * QuestsSystem.
 */
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.Quests.Warehouses;
using Zenject;

namespace Zaltanix.Game.Installers
{
	public class DIQuestsSystemInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			// Factory.Create takes the static model first and the dynamic model second, following
			// the type parameter order.
			Container.BindFactory<QuestStaticModel, QuestDynamicModel, Quest, Quest.Factory>();
			Container.BindFactory<QuestGroupStaticModel, QuestGroupDynamicModel, QuestGroup, QuestGroup.Factory>();
			
			Container.Bind<IWarehouse<Quest>>().To<QuestsWarehouse>().AsSingle();
			Container.Bind<QuestsWarehouse>().AsSingle();
			
			Container.Bind<IWarehouse<QuestGroup>>().To<QuestsGroupsWarehouse>().AsSingle();
			Container.Bind<QuestsGroupsWarehouse>().AsSingle();
			
			Container.Bind<QuestsSystem>().AsSingle().NonLazy();
		}
	}
}
