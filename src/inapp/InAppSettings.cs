/*
 * Holds the in-app purchase settings as an editable project asset, exposing each serialized field
 * through a read-only property.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.inapp
{
    [CreateAssetMenu(fileName = "InAppSettings", menuName = "Zaltanix/InApp Settings")]
    public class InAppSettings: ScriptableObject
    {

        [SerializeField] private string _googlePlayPublicKey;
        [SerializeField] private float _initialRetryDelay = 1.0f;
        [SerializeField] private float _delayPerAditionalRetry = 0.5f;
        /// <summary>
        /// Defaults to a single purchase attempt.
        /// </summary>
        [SerializeField] private int _maxPurchaseTries = 1;
        [SerializeField] private bool _enableLibraryLogs;

        public string googlePlayPublicKey => _googlePlayPublicKey;
        public float initialRetryDelay => _initialRetryDelay;
        public float delayPerAditionalRetry => _delayPerAditionalRetry;
        public int maxPurchaseTries => _maxPurchaseTries;
        /// <summary>
        /// Library logging is on only when the inspector flag is set and the player is a
        /// development build, so the flag has no effect in release builds.
        /// </summary>
        public bool enableLibraryLogs => Debug.isDebugBuild && _enableLibraryLogs;
    }
}
