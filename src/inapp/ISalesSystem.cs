/*
 * Zenject-initialised sales service. Purchase hands the completed CallPurchaseSale to onSuccess,
 * while the Refresh calls carry no data back.
 */
using zaltanix.corebase;
using System;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;

namespace zaltanix.inapp {
	public interface ISalesSystem : Zenject.IInitializable {
		void Purchase (string id, Action<CallPurchaseSale> onSuccess, Action onFailure);
		void Refresh (Action onSuccess, Action onFailure);
		void RefreshWarehouses ();
	}
}
