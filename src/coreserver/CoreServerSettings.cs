using UnityEngine;

namespace zaltanix.coreserver {
    [CreateAssetMenu(fileName = "CoreServerSettings", menuName = "Zaltanix/Core Server Settings")]
    public class CoreServerSettings : ScriptableObject {
        // base URL of the game server; a call's command is appended to it
        public string serverURL;
        // base URL of the game data bundles
        public string S3URL;
        // salt of the call signatures
        public string serverHash;

        // session of the logged user, given by the server at login
        public string session = "";

        public bool ForceUserId;
        public bool ForceRegister;
        public bool AvoidSocialLinking;
    }
}
