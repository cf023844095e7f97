/*
 * A ScriptableObject asset, made from the editor's Create menu, holding three strings.
 */
using UnityEngine;

namespace Zaltanix.Analytics.Settings
{
    [CreateAssetMenu(fileName = "AppsFlyerSettings", menuName = "Zaltanix/AppsFlyer Settings")]
    public class AppsFlyerSettings : ScriptableObject
    {
        public string AppKey;
        public string AndroidId;
        public string AppleId;
    }
}
