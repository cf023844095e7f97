using System;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using Zenject;

namespace zaltanix.gacha {
	// Launches the gacha spins of the static data: the server draws the prizes and hands them to the
	// user (the reply's player and dynamic data); the callback gets them to show.
	public class GachaSpinSystem {
		[Inject] private CallFactory _callFactory;

		public void Launch(string spinId, Action<GachaPrizesModel[]> onSuccess, Action<int> onFailure) {
			CallSpinLaunch call = _callFactory.Create<CallSpinLaunch>();
			call.spin = spinId;
			call.Call(ok => {
				if (onSuccess != null) {
					onSuccess(call.prizes);
				}
			}, fail => {
				if (onFailure != null) {
					onFailure(fail.errorCode);
				}
			});
		}
	}
}
