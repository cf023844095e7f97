/*
 * Removes a quantity of one dynamic item from an inventory through "/InventoryService/Remove"
 * under the current session.
 */
using zaltanix.corebase;
using zaltanix.json;

namespace zaltanix.coreserver.calls.inventoryService
{
	public class CallRemove : InventoryCall
	{
		public int Quantity
		{
			// The quantity is sent as text, so 5 becomes "5".
			set { AddParameter ("quantity", value.ToString()); }
		}
		public string ItemId
		{
			set { AddParameter ("dynamicItemId", value); }
		}
		[Zenject.Inject]
		public void OnInject()
		{
			this.AddParameter ("session", serverSettings.session);
			this.command = "/InventoryService/Remove";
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
