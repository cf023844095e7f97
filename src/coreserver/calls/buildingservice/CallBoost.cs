/*
 * Sends a boost request to "/BuildingService/Boost" with the current session. Any other parameters
 * come from the inherited Id and Time setters before the call is made.
 */
using zaltanix.json;
using zaltanix.corebase.user;
using zaltanix.corebase;

namespace zaltanix.coreserver.calls.buildingservice
{
	public class CallBoost : CallBuildingsBase
	{
		[Zenject.Inject]
		public void OnInject()
		{
			this.AddParameter ("session", serverSettings.session);
			this.command = "/BuildingService/Boost";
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
		public class Factory : CallCreator<CallBoost> {}
	}
}
