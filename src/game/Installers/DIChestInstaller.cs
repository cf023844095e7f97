/*
 * Sets up chests: a shared ChestSystem under all its interfaces, a factory producing ChestModel
 * instances, and ChestsWarehouse as the single store behind IWarehouse<ChestModel>.
 */
using zaltanix.chests;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace Zaltanix.Game.Installers
{
	public class DIChestInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindAllInterfacesAndSelf<ChestSystem>().To<ChestSystem>().AsSingle();
			Container.BindFactory<ChestModel, ChestFactory>().To<ChestModel>();
			Container.Bind<IWarehouse<ChestModel>>().To<ChestsWarehouse>().AsSingle();
		}
	}
}
