/*
 * Asks "/BuildingService/CancelLevelUp" to cancel a level-up under the current session. The
 * success and failure hooks only hand off to the base, so completion handling is entirely
 * inherited.
 */
using zaltanix.json;
using zaltanix.corebase.user;
using zaltanix.corebase;
using zaltanix.corebase.builders;

namespace zaltanix.coreserver.calls.buildingservice
{
	public class CallCancelLevelUp : CallBuildingsBase
	{
		[Zenject.Inject]
		public void OnInject()
		{
			this.AddParameter ("session", serverSettings.session);
			this.command = "/BuildingService/CancelLevelUp";
		}

		protected override void OnTerminatedOk ()
		{
			base.OnTerminatedOk ();
		}

		protected override void OnTerminatedFail ()
		{
			base.OnTerminatedFail ();
		}

		public string message = "";

		//  Factory
		public class Factory : CallCreator<CallCancelLevelUp> {}
	}
}
