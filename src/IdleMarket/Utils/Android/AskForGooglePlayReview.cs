/*
 * Turns on review prompts after shop builds, then asks for a review now. The state ends only from
 * the review callback.
 */
namespace Zaltanix.IdleMarket.Utils.Android
{
    public class AskForGooglePlayReview : AndroidActions
    {
        public override void OnEnter()
        {
            ReviewSystem.HasToAskForReviewOnShopBuild = true;
            ReviewSystem.AskForReview(() =>
            {
                Finish();
            });
        }
    }
}
