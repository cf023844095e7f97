/*
 * Wraps the platform store. It exposes native products and subscriptions keyed by string, a loaded
 * flag, receipt and signature strings, and purchases by sku, reporting the outcome as a
 * PURCHASE_RESULT.
 */
using System.Collections.Generic;
using zaltanix.coreserver;
using CodeStage.AntiCheat.ObscuredTypes;

namespace zaltanix.inapp
{
    public interface INativeInAppSystem
    {
        InAppSettings settings { get; }
        Dictionary<string, NativeInApp> nativeInApps { get; }
        Dictionary<string, INativeSubscription> nativeSubcriptions { get; }
        bool areNativeInAppsLoaded { get; }
        PURCHASE_RESULT lastPurchaseResult { get; }
        string receipt { get; }
        string signature { get; }
        /// <summary>
        /// ObscuredBool comes from the anti-cheat library: it reads like a bool but is held
        /// obscured in memory.
        /// </summary>
        ObscuredBool isTestAccount { get; }
        string[] Skus { get; }

        void Initialize();
        void RequestInAppsData();
        void Purchase(string sku, OnPurchase newPurchaseCallback);
    }
}
