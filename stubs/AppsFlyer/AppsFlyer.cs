// Stand-in for the AppsFlyer SDK (install attribution): AppsFlyer writes each call and its values to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setIsDebug(bool shouldEnable)
    {
        Debug.Log("AppsFlyer.setIsDebug " + shouldEnable);
    }

    public static void setAppsFlyerKey(string key)
    {
        Debug.Log("AppsFlyer.setAppsFlyerKey " + key);
    }

    public static void setAppID(string appleAppId)
    {
        Debug.Log("AppsFlyer.setAppID " + appleAppId);
    }

    public static void init(string devKey, string callbackObject)
    {
        Debug.Log("AppsFlyer.init " + devKey + " " + callbackObject);
    }

    /// <summary>
    /// The AppsFlyer plugin sends receipt validation results to these methods of the named object.
    /// This stub only logs, so neither method is ever called.
    /// </summary>
    public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
    {
        Debug.Log("AppsFlyer.createValidateInAppListener " + aObject + " " + callbackMethod + " " + callbackFailedMethod);
    }

    public static void getConversionData()
    {
        Debug.Log("AppsFlyer.getConversionData");
    }

    public static void trackAppLaunch()
    {
        Debug.Log("AppsFlyer.trackAppLaunch");
    }

    public static void setCustomerUserID(string id)
    {
        Debug.Log("AppsFlyer.setCustomerUserID " + id);
    }

    public static void setCurrencyCode(string currencyCode)
    {
        Debug.Log("AppsFlyer.setCurrencyCode " + currencyCode);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string values = eventValues == null ? "" : " {" + string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value)) + "}";
        Debug.Log("AppsFlyer.trackRichEvent " + eventName + values);
    }
}
