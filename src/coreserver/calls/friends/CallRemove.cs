/*
 * Asks "Friends/Delete" to remove friends under the current session. The nicks are passed as one
 * array parameter.
 */
using zaltanix.corebase;
using Newtonsoft.Json;
using zaltanix.corebase.user;

namespace zaltanix.coreserver.calls.friends
{
	public class CallRemove : CallBase
	{
		[Zenject.Inject(Id = "localplayer" )] public UserModel      player;
		[Zenject.Inject(Id = "localplayer" )] public IGameDynamicModel      dynamicData;
		[Zenject.Inject] public CoreServerSettings serverSettings;
		/// <summary>
		/// With JsonIgnore, Newtonsoft.Json skips this write-only property, so a matching JSON key
		/// is not written through to AddParameter.
		/// </summary>
		[JsonIgnore]
		public string[] FriendsNicks
		{			
			set { AddParameter ("nicks", value); }
		}
		[Zenject.Inject]
		public void OnInject()
		{
			this.AddParameter ("session", serverSettings.session);
			this.command = "Friends/Delete";
		}
		//  Factory
		public class Factory : CallCreator<CallRemove> { }
	}
}
