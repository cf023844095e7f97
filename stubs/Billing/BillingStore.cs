// Stand-in for the device's app-store billing behind zaltanix.inapp.NativeInAppSystem: it lists no products and answers every purchase unpaid.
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
        /// The store knows no product, so the game shows its own prices.
        /// </summary>
        public static void QueryProducts(string[] skus, Action<IList<BillingProduct>> onProducts)
        {
            onProducts(new List<BillingProduct>());
        }

        /// <summary>
        /// Answers at once: unpaid, with no receipt.
        /// </summary>
        public static void Purchase(string sku, Action<bool, string, string> onFinished)
        {
            onFinished(false, null, null);
        }
    }
}
