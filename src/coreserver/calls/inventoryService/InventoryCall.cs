/*
 * Base for the inventory requests, holding the injected settings and dynamic model. Its setters
 * add "dynamicInventoryId" and "time"; inventoryId and message are plain fields.
 */
using zaltanix.corebase;
using zaltanix.core.helpers;
using Newtonsoft.Json;
using zaltanix.json;
using zaltanix.coreserver.calls;
using zaltanix.corebase.user;

namespace zaltanix.coreserver.calls.inventoryService
{
	public class InventoryCall : CallBase
	{
		[Zenject.Inject] public CoreServerSettings serverSettings;
		[Zenject.Inject(Id = "localplayer" )] public IGameDynamicModel           dynamicData;
		public string inventoryId;
		public string SourceInventoryId
		{
			set { AddParameter ("dynamicInventoryId", value); }
		}		
		[JsonIgnore]
		public int Time
		{
			set { AddParameter ("time", value.ToString()); }
		}
		public string message = "";
	}
}
