/*
 * Registers the static game model and the player's dynamic model with Zenject: one shared
 * GameStaticModel reached also through its interface, and GameDynamicModel bindings both under the
 * "localplayer" id and without an id.
 */
using zaltanix.corebase;
using Zenject;

namespace Zaltanix.Game
{
	public class DIGameDataInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			// FromResolve makes IGameStaticModel hand out whatever the GameStaticModel binding
			// below provides.
			Container.Bind<IGameStaticModel>().To<GameStaticModel>().FromResolve();
			Container.Bind<GameStaticModel>().AsSingle().NonLazy();

			// player data
			Container.Bind<GameDynamicModel>().WithId("localplayer").AsSingle().NonLazy();

			// player local
			Container.Bind<GameDynamicModel>();
			Container.Bind<IGameDynamicModel>().WithId("localplayer").To<GameDynamicModel>().AsSingle().NonLazy();

			Container.Bind<IGameDynamicModel>().To<GameDynamicModel>().FromResolve();
		}
	}
}
