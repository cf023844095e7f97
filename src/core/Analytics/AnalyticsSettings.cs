/*
 * Analytics switches stored as an asset. In the editor or a debug build each switch reports its
 * serialized setting, while release builds always report true.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
namespace Zaltanix.Core.Analytics {
	[CreateAssetMenu(fileName = "AnalyticsSettings", menuName = "Zaltanix/Analytics Settings")]
	public class AnalyticsSettings : ScriptableObject {
		[SerializeField] bool _analyticsInDevelopmentEnabled;
		[SerializeField] ObscuredBool _testPurchaseAnalyticsEnabled;
		public bool areAnalyticsEnabled {
			get {
				if ((Application.isEditor || Debug.isDebugBuild)) {
					if (!_analyticsInDevelopmentEnabled) {
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Follows the same rule as areAnalyticsEnabled, using the obscured test-purchase flag.
		/// </summary>
		public ObscuredBool areTestPurchaseAnalyticsEnabled {
			get {
				if ((Application.isEditor || Debug.isDebugBuild)) {
					if (!_testPurchaseAnalyticsEnabled) {
						return false;
					}
				}
				return true;
			}
		}
	}
}
