/*
 * Reports a store subscription's state: purchase and expiry dates, remaining time, status flags,
 * and introductory price details, with the price given as a string and the cycles as an Int64.
 */
using System;

namespace zaltanix.inapp
{
    public interface INativeSubscription
    {
        DateTime GetPurchaseDate();

        bool IsSubscribed();
        bool IsExpired();
        bool IsCancelled();
        bool IsFreeTrial();
        bool IsAutoRenewing();

        TimeSpan GetRemainingTime();

        bool IsIntroductoryPricePeriod();
        TimeSpan GetIntroductoryPricePeriod();
        Int64 GetIntroductoryPricePeriodCycles();
        string GetIntroductoryPrice();

        DateTime GetExpireDate();
    }
}
