/*
 * Swaps two slots through "/InventoryService/Swap" under the current session. The inventory is set
 * through the inherited SourceInventoryId, which is sent as "dynamicInventoryId".
 */
using zaltanix.corebase;
using zaltanix.json;

namespace zaltanix.coreserver.calls.inventoryService
{
	public class CallSwap : InventoryCall
	{
		public string SoruceSlotID
		{
			set { AddParameter ("sourceSlotId", value); }
		}

		public string TargetSlotID
		{
			set { AddParameter ("targetSlotId", value); }
		}
		[Zenject.Inject]
		public void OnInject()
		{
			this.AddParameter ("session", serverSettings.session);
			this.command = "/InventoryService/Swap";
		}
		protected override void OnTerminatedOk ()
		{
			base.OnTerminatedOk ();
		}
		protected override void OnTerminatedFail ()
		{
			base.OnTerminatedFail ();
		}
	}
}
