using System;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using UnityEngine;
using Zenject;

namespace zaltanix.inapp
{
	/// <summary>
	/// The limited-time sales of the user's dynamic data. RefreshWarehouses registers them in the
	/// sales warehouse; Purchase pays a sale's in-app at the device store and then has the game
	/// server check the receipt and grant the sale with Buy/Sale.
	/// </summary>
	public class SalesSystem : ISalesSystem
	{
		[Inject] private INativeInAppSystem _nativeInAppSystem;
		[Inject] private CallFactory _callFactory;
		[Inject] private IWarehouse<ISale> _salesWarehouse;
		[Inject] private SaleFactory _saleFactory;
		[Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;

		public void Initialize()
		{
		}

		public void Purchase(string id, Action<CallPurchaseSale> onSuccess, Action onFailure)
		{
			ISale sale = _salesWarehouse.Find(id);
			if (sale == null || sale.InApp == null)
			{
				Debug.LogError("#Sales# No sale " + id + " to buy");
				onFailure?.Invoke();
				return;
			}

			_nativeInAppSystem.Purchase(sale.InApp.sku, storeResult =>
			{
				if (storeResult != PURCHASE_RESULT.SUCCESS)
				{
					onFailure?.Invoke();
					return;
				}

				var call = _callFactory.Create<CallPurchaseSale>();
				call.saleId = id;
				call.receipt = _nativeInAppSystem.receipt;
				call.Call(ok => onSuccess?.Invoke(call), fail => onFailure?.Invoke());
			});
		}

		/// <summary>
		/// The sales arrive with the user's data, so refreshing re-reads them.
		/// </summary>
		public void Refresh(Action onSuccess, Action onFailure)
		{
			RefreshWarehouses();
			onSuccess?.Invoke();
		}

		public void RefreshWarehouses()
		{
			_salesWarehouse.Clear();
			foreach (string saleId in _gameDynamicModel.Sales)
			{
				SaleDynamicModel saleDynamicModel = _gameDynamicModel.GetSale(saleId);
				if (saleDynamicModel == null)
					continue;

				ISale sale = _saleFactory.Create();
				sale.AssociateWith(saleDynamicModel);
				_salesWarehouse.Register(saleId, sale);
			}

			_salesWarehouse.ResolvePending();
		}
	}
}
