/*
 * A Unity asset, created from the Zaltanix menu, holding the app's version, name, store link and
 * sender id.
 */
using UnityEngine;

namespace zaltanix.corebase {
    [CreateAssetMenu(fileName = "GameSettings", menuName = "Zaltanix/Game Settings")]
    public class GameSettings : ScriptableObject {
        public float APP_VERSION = 1.0f;
        public string APP_NAME;
        public string URL_GOOGLE_PLAY;
        public string GOOGLE_SENDER_ID;
    }
}
