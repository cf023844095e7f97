/*
 * Calls Initialize on the analytics provider as soon as the container injects this component.
 */
using Zaltanix.Core.Analytics;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Utils
{
    public class InitializeAnalytics : MonoBehaviour
    {
        [Inject]
        private void OnInject(IAnalyticsProvider _analyticsController)
        {
            _analyticsController.Initialize();
        }
    }
}
