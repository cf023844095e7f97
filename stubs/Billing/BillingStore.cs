// Stand-in for the device's app-store billing behind zaltanix.inapp.NativeInAppSystem: it lists no products and answers every purchase unpaid; only test code may set Paid.
using System;
using System.Collections.Generic;

namespace Billing
{
    public class BillingProduct
    {
        public string sku;
        public string price;
        public decimal priceValue;
    }

    public static class BillingStore
    {
        /// <summary>
        /// False for every start of the game; a test may set it to true to reach the paid path.
        /// </summary>
        public static bool Paid { get; set; }

        /// <summary>
        /// The store knows no product, so the game shows its own prices.
        /// </summary>
        public static void QueryProducts(string[] skus, Action<IList<BillingProduct>> onProducts)
        {
            onProducts(new List<BillingProduct>());
        }

        /// <summary>
        /// Answers at once: unpaid, or, when a test set Paid, paid with a receipt naming the sku.
        /// </summary>
        public static void Purchase(string sku, Action<bool, string, string> onFinished)
        {
            if (!Paid)
            {
                onFinished(false, null, null);
                return;
            }

            onFinished(true, "stand-in-receipt:" + sku + ":" + Guid.NewGuid().ToString("N"), "");
        }
    }
}
