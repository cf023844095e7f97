/*
 * Declares the Zenject-initialised in-app purchase service, which exposes the current in-app item
 * and the last result. Purchases report either a bare PURCHASE_RESULT, through the obsolete
 * overload, or the finished CallInApp.
 */
using System;
using zaltanix.corebase;
using zaltanix.coreserver.calls.inapp;

namespace zaltanix.inapp {
	public enum PURCHASE_RESULT {
		ERROR,
		IN_PROCESS,
		SUCCESS,
		CANCEL,
		/// <summary>
		/// CANCELED is an alias with CANCEL's value, so the two compare equal.
		/// </summary>
		CANCELED = CANCEL
	}

	public delegate void OnPurchase (PURCHASE_RESULT result);
	public delegate void OnPurchaseEnds (CallInApp call);
	public delegate void OnInGamePurchaseEnds (CallInGame call);

	public interface IInAppSystem:Zenject.IInitializable{
		InAppStaticModel InApp{ get; }
		PURCHASE_RESULT LastPurchaseResult{ get; }

		[Obsolete ("Purchase(InAppStaticModel, string, OnPurchase) method is deprecated, please use " +
		"Purchase(InAppStaticModel, string, OnPurchaseEnds) instead.")]
		void Purchase (InAppStaticModel inApp, string context, OnPurchase purchaseFinishedAction);
		void Purchase (InAppStaticModel inApp, string context, OnPurchaseEnds onPurchaseEnds);
	}
}
