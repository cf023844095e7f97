using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.downloader;
using zaltanix.coreserver.engine;
using zaltanix.json;
using zaltanix.security;
using Zaltanix.Server.Engine.Events;
using Zenject;

namespace zaltanix.coreserver
{
	/// <summary>
	/// Binds the client of the game server: the JSON web-call engine with its scheduler, signer and
	/// events handler, the call factory, the user and geo-ip controllers, the server clock and the
	/// downloader; and the local user, which is the "localplayer" dynamic model.
	/// </summary>
	public class DICoreServerInstaller : MonoInstaller
	{
		public WebCallJsonEngine webCallEngine;
		public GenericDownloader genericDownloader;
		public ServerTimeController serverTimeController;

		public override void InstallBindings()
		{
			Container.Bind<IJsonSystem>().To<JsonSystem>().AsSingle();
			Container.Bind<ISecuritySigner>().To<CallSecuritySigner>().AsSingle();
			Container.Bind<IWebCallScheduler>().To<WebCallDefaultScheduler>().AsSingle();
			Container.Bind<IWebCallEngine>().FromInstance(webCallEngine);
			Container.BindAllInterfacesAndSelf<WebCallJsonEngineEventsHandler>().To<WebCallJsonEngineEventsHandler>().AsSingle().NonLazy();
			Container.Bind<IGenericDownloader>().FromInstance(genericDownloader);
			Container.Bind<ServerTimeController>().FromInstance(serverTimeController);
			Container.Bind<CallFactory>().AsSingle();
			Container.Bind<CallEcho>();
			Container.Bind<ICallGeoIp>().To<CallGeoIp>().AsSingle();
			Container.Bind<ICallUserController>().To<CallUserController>().AsSingle();

			Container.Bind<UserModel>().WithId("localplayer")
				.FromMethod(context => (UserModel)context.Container.ResolveId<IGameDynamicModel>("localplayer"));
			Container.Bind<UserModel>().FromResolve("localplayer");
		}
	}
}
