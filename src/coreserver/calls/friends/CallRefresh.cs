/*
 * Requests "Friends/Refresh" with only the current session as a parameter. It also holds the
 * injected local player and dynamic model.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;

namespace zaltanix.coreserver.calls.friends
{
	public class CallRefresh : CallBase
	{
		[Zenject.Inject(Id = "localplayer" )] public UserModel      player;
		[Zenject.Inject(Id = "localplayer" )] public IGameDynamicModel      dynamicData;
		[Zenject.Inject] public CoreServerSettings serverSettings;

		[Zenject.Inject]
		public void OnInject()
		{
			this.AddParameter("session", serverSettings.session);
			this.command = "Friends/Refresh";
		}

		//  Factory
		public class Factory : CallCreator<CallRefresh> {}
	}
}
