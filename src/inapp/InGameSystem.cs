using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using UnityEngine;
using Zenject;

namespace zaltanix.inapp
{
	/// <summary>
	/// Buys an in-game offer (resources paid with other resources): the game server does the
	/// exchange with Buy/InGame, and its reply updates the local player. The callback gets SUCCESS
	/// when the server did it and ERROR when it refused (unknown offer, not enough resources) or
	/// could not be reached.
	/// </summary>
	public class InGameSystem : IInGameSystem
	{
		[Inject] private CallFactory _callFactory;

		public InGameStaticModel InGame { get; private set; }
		public PURCHASE_RESULT LastPurchaseResult { get; private set; }

		public void Initialize()
		{
		}

		public void Purchase(InGameStaticModel inGame, string context, OnPurchase purchaseFinishedAction)
		{
			InGame = inGame;
			LastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
			Debug.Log("#InGame# Buying " + inGame.id + " from " + context);

			CallInGame call = _callFactory.Create<CallInGame>();
			call.inGame = inGame.id;
			call.Call(
				ok =>
				{
					LastPurchaseResult = PURCHASE_RESULT.SUCCESS;
					purchaseFinishedAction?.Invoke(LastPurchaseResult);
				},
				fail =>
				{
					LastPurchaseResult = PURCHASE_RESULT.ERROR;
					purchaseFinishedAction?.Invoke(LastPurchaseResult);
				});
		}
	}
}
