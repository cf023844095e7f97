// Stand-in for Fabric Answers (event analytics): Answers writes each call and its values to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fabric.Answers
{
    public static class Answers
    {
        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
            Debug.Log("Answers.LogCustom " + eventName + Format(customAttributes));
        }

        public static void LogPurchase(decimal? price = null, string currency = null, bool? success = null, string itemName = null,
            string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
        {
            Debug.Log("Answers.LogPurchase " + price + " " + currency + " success=" + success + " " + itemName + " " + itemType + " " + itemId + Format(customAttributes));
        }

        public static void LogLevelEnd(string level = null, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Debug.Log("Answers.LogLevelEnd " + level + " score=" + score + " success=" + success + Format(customAttributes));
        }

        public static void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Debug.Log("Answers.LogLogin " + method + " success=" + success + Format(customAttributes));
        }

        public static void LogStartCheckout(decimal? totalPrice = null, string currency = null, int? itemCount = null, Dictionary<string, object> customAttributes = null)
        {
            Debug.Log("Answers.LogStartCheckout " + totalPrice + " " + currency + " items=" + itemCount + Format(customAttributes));
        }

        public static void LogRating(int? rating = null, string contentName = null, string contentType = null, string contentId = null,
            Dictionary<string, object> customAttributes = null)
        {
            Debug.Log("Answers.LogRating " + rating + " " + contentName + " " + contentType + " " + contentId + Format(customAttributes));
        }

        private static string Format(Dictionary<string, object> attributes)
        {
            return attributes == null ? "" : " {" + string.Join(", ", attributes.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }
}
