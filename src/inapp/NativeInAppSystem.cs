/*
 * Mirrors the device store for the game. Initialize asks BillingStore for the products of the skus
 * named by the static in-apps and records each one's price text and amount. Purchase buys one sku
 * and keeps the store's receipt and signature, which callers read once its callback runs, to have
 * the server check them.
 */
using System.Collections.Generic;
using System.Linq;
using Billing;
using CodeStage.AntiCheat.ObscuredTypes;
using zaltanix.corebase;
using UnityEngine;
using Zenject;

namespace zaltanix.inapp
{
	/// <summary>
	/// The device store seen by the game: it loads the store's prices for the skus of the static
	/// data and buys a sku, keeping the receipt for the server's check.
	/// </summary>
	public class NativeInAppSystem : INativeInAppSystem
	{
		[InjectOptional] private InAppSettings _settings;
		[Inject] private IGameStaticModel _gameStaticModel;

		private readonly Dictionary<string, NativeInApp> _nativeInApps = new Dictionary<string, NativeInApp>();
		private readonly Dictionary<string, INativeSubscription> _nativeSubscriptions = new Dictionary<string, INativeSubscription>();

		public InAppSettings settings => _settings;
		public Dictionary<string, NativeInApp> nativeInApps => _nativeInApps;
		public Dictionary<string, INativeSubscription> nativeSubcriptions => _nativeSubscriptions;
		public bool areNativeInAppsLoaded { get; private set; }
		public PURCHASE_RESULT lastPurchaseResult { get; private set; }
		public string receipt { get; private set; }
		public string signature { get; private set; }
		public ObscuredBool isTestAccount => false;

		/// <summary>
		/// In-apps missing from the static data or without a sku are skipped, and a sku shared by
		/// several in-apps is asked for once.
		/// </summary>
		public string[] Skus => _gameStaticModel.InApps
			.Select(id => _gameStaticModel.GetInApp(id))
			.Where(inApp => inApp != null && !string.IsNullOrEmpty(inApp.sku))
			.Select(inApp => inApp.sku)
			.Distinct()
			.ToArray();

		public void Initialize()
		{
			RequestInAppsData();
		}

		public void RequestInAppsData()
		{
			BillingStore.QueryProducts(Skus, products =>
			{
				// Each reply replaces the whole price table, so a sku the store no longer returns
				// loses its entry.
				_nativeInApps.Clear();
				foreach (var product in products)
				{
					_nativeInApps[product.sku] = new NativeInApp { price = product.price, priceValue = product.priceValue };
				}
				areNativeInAppsLoaded = true;
			});
		}

		public void Purchase(string sku, OnPurchase newPurchaseCallback)
		{
			lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
			// Cleared first, so a caller reading them after the callback never sees an earlier
			// purchase's values.
			receipt = null;
			signature = null;

			BillingStore.Purchase(sku, (paid, storeReceipt, storeSignature) =>
			{
				Debug.Log("#InApp# Store answered " + (paid ? "paid" : "unpaid") + " for " + sku);
				receipt = storeReceipt;
				signature = storeSignature;
				// An unpaid answer becomes ERROR, never CANCEL, so InAppSystem reports it as ERROR
				// rather than USER_CANCEL.
				lastPurchaseResult = paid ? PURCHASE_RESULT.SUCCESS : PURCHASE_RESULT.ERROR;
				newPurchaseCallback?.Invoke(lastPurchaseResult);
			});
		}
	}
}
