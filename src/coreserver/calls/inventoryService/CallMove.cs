/*
 * Moves an inventory item from a source slot to a target inventory and slot through
 * "/InventoryService/Move". The source inventory comes from the inherited SourceInventoryId
 * setter.
 */
namespace zaltanix.coreserver.calls.inventoryService
{
	public class CallMove : InventoryCall
	{
		public string SoruceSlotID
		{
			set { AddParameter ("sourceSlotId", value); }
		}

		public string TargetInventoryId
		{
			set { AddParameter ("targetInventoryId", value); }
		}

		public string TargetSlotID
		{
			set { AddParameter ("targetSlotId", value); }
		}
		/// <summary>
		/// This relies on the inherited serverSettings, which is injected before this method runs.
		/// </summary>
		[Zenject.Inject]
		public void OnInject()
		{
			this.AddParameter ("session", serverSettings.session);
			this.command = "/InventoryService/Move";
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
