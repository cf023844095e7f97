using UnityEngine;

namespace Zaltanix.Core.Analytics
{
    /// <summary>
    /// Development-only override: in the editor and in debug builds the analytics installer binds
    /// these analytics settings instead of its own when an object with this component is in the
    /// scene.
    /// </summary>
    public class SettingsHack : MonoBehaviour
    {
        public AnalyticsSettings analyticsSettings;
    }
}
