/*
 * In-game purchase service initialised through Zenject. Purchase reports only a PURCHASE_RESULT,
 * through OnPurchase.
 */
using zaltanix.corebase;

namespace zaltanix.inapp{
	public interface IInGameSystem:Zenject.IInitializable
	{
		InGameStaticModel InGame{get;}
		PURCHASE_RESULT LastPurchaseResult{get;}
		void Purchase(InGameStaticModel inGame,string context,OnPurchase purchaseFinishedAction);
	}
}
