// Stand-in for the Facebook SDK (Facebook.Unity): FB writes each call and its values to the log; Init succeeds at once.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("FB.Init");
            if (onInitComplete != null)
                onInitComplete();
        }

        /// <summary>
        /// FB.Init is never checked here, so this and every later call runs even before Init; in
        /// the Facebook SDK, calls made before FB.Init throw.
        /// </summary>
        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB.LogAppEvent " + logEvent + (valueToSum.HasValue ? " value=" + valueToSum.Value : "") + Format(parameters));
        }

        /// <summary>
        /// A null currency is logged as empty here, whereas the Facebook SDK uses USD when no
        /// currency is given.
        /// </summary>
        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB.LogPurchase " + logPurchase + " " + currency + Format(parameters));
        }

        private static string Format(Dictionary<string, object> parameters)
        {
            return parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }

    public static class AppEventName
    {
        public const string CompletedRegistration = "fb_mobile_complete_registration";
        public const string TutorialCompletion = "fb_mobile_tutorial_completion";
        public const string InitiatedCheckout = "fb_mobile_initiated_checkout";
    }

    public static class AppEventParameterName
    {
        public const string NumItems = "fb_num_items";
        public const string ContentType = "fb_content_type";
        public const string ContentID = "fb_content_id";
        public const string Currency = "fb_currency";
        public const string Success = "fb_success";
        public const string PaymentInfoAvailable = "fb_payment_info_available";
        public const string MaxRatingValue = "fb_max_rating_value";
        public const string Description = "fb_description";
    }
}
