/*
 * Asset that holds a list of statistic keys and can be created from the Zaltanix asset menu.
 */
using UnityEngine;



namespace Zaltanix.Frameworks.Statistics
{
    [CreateAssetMenu(fileName = "StatisticsSettings", menuName = "Zaltanix/Statistics Settings")]
    public class StatisticsSettings : ScriptableObject
    {
        public string[] keys;
    }
}
