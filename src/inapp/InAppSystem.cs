using System;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using UnityEngine;
using Zenject;

namespace zaltanix.inapp
{
	/// <summary>
	/// Buys an in-app: the device store takes the payment, then the game server checks the receipt
	/// with Buy/InApp and grants the content. The callback gets the CallInApp, whose result is
	/// CHECKED when the server accepted the purchase, USER_CANCEL when the store was cancelled and
	/// ERROR when the store or the server refused it.
	/// </summary>
	public class InAppSystem : IInAppSystem
	{
		[Inject] private INativeInAppSystem _nativeInAppSystem;
		[Inject] private CallFactory _callFactory;

		public InAppStaticModel InApp { get; private set; }
		public PURCHASE_RESULT LastPurchaseResult { get; private set; }

		public void Initialize()
		{
			_nativeInAppSystem.Initialize();
		}

		[Obsolete("Purchase(InAppStaticModel, string, OnPurchase) method is deprecated, please use " +
		"Purchase(InAppStaticModel, string, OnPurchaseEnds) instead.")]
		public void Purchase(InAppStaticModel inApp, string context, OnPurchase purchaseFinishedAction)
		{
			Purchase(inApp, context, (OnPurchaseEnds)(call => purchaseFinishedAction?.Invoke(LastPurchaseResult)));
		}

		public void Purchase(InAppStaticModel inApp, string context, OnPurchaseEnds onPurchaseEnds)
		{
			InApp = inApp;
			LastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
			Debug.Log("#InApp# Buying " + inApp.id + " from " + context);

			var call = _callFactory.Create<CallInApp>();
			call.inApp = inApp.id;

			_nativeInAppSystem.Purchase(inApp.sku, storeResult =>
			{
				if (storeResult != PURCHASE_RESULT.SUCCESS)
				{
					LastPurchaseResult = storeResult;
					call.result = storeResult == PURCHASE_RESULT.CANCEL ? CallInApp.eState.USER_CANCEL : CallInApp.eState.ERROR;
					onPurchaseEnds?.Invoke(call);
					return;
				}

				call.receipt = _nativeInAppSystem.receipt;
				call.Call(
					ok =>
					{
						LastPurchaseResult = PURCHASE_RESULT.SUCCESS;
						call.result = CallInApp.eState.CHECKED;
						onPurchaseEnds?.Invoke(call);
					},
					fail =>
					{
						LastPurchaseResult = PURCHASE_RESULT.ERROR;
						call.result = CallInApp.eState.ERROR;
						onPurchaseEnds?.Invoke(call);
					});
			});
		}
	}
}
