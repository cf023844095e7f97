/*
 * Base for the building service requests. It holds the injected local player, dynamic model and
 * server settings, and turns Time and Id assignments into request parameters.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using zaltanix.json;
using zaltanix.core.helpers;

namespace zaltanix.coreserver.calls.buildingservice
{
	public class CallBuildingsBase : CallBase
	{
		[Zenject.Inject(Id = "localplayer" )] public UserModel           player;
		[Zenject.Inject(Id = "localplayer" )] public IGameDynamicModel 	 dynamicData;
		[Zenject.Inject] public CoreServerSettings serverSettings;
		public string buildingId;
		[JsonIgnore]
		public int Time
		{
			// Sent as text, so 30 becomes "30".
			set { AddParameter ("Time", value.ToString()); }
		}
		[JsonIgnore]
		public string Id
		{
			set { AddParameter ("Id", value); }
		}

	}
}
