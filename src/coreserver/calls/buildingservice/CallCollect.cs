/*
 * Requests "/BuildingService/Collect" under the current session. The target comes from the
 * inherited Id setter; productionValue and message are plain fields that this class never writes.
 */
using zaltanix.json;
using zaltanix.corebase.user;
using zaltanix.corebase;

namespace zaltanix.coreserver.calls.buildingservice
{
	public class CallCollect : CallBuildingsBase
	{
		public int productionValue;

		[Zenject.Inject]
		public void OnInject()
		{
			this.AddParameter ("session", serverSettings.session);
			this.command = "/BuildingService/Collect";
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
		public class Factory : CallCreator<CallCollect> {}
	}
}
