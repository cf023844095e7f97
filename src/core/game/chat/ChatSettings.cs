/*
 * Inspector-edited asset holding the Photon Chat app id and version plus the chat limits; the
 * serialized fields are exposed only through read-only properties.
 */
using UnityEngine;

namespace zaltanix.core.game.chat
{
    [CreateAssetMenu(fileName = "ChatSettings", menuName = "Zaltanix/Chat Settings")]
    public class ChatSettings : ScriptableObject
    {
        public string AppId { get => _appId; }

        public string ProtocolVersion { get => _protocolVersion; }

        /// <summary>
        /// Longest accepted message in characters; ValidateMessage also rejects empty text.
        /// </summary>
        public int MaxMessageLength { get => _maxMessageLength; }

        /// <summary>
        /// Seconds ChatController waits between reconnect polls.
        /// </summary>
        public int ReconnectTime { get => _reconnectTime; }

        /// <summary>
        /// Seconds after which ChatController stops trying to reconnect.
        /// </summary>
        public int ReconnectTimeout { get => _reconnectTimeout; }
        
        public string ClanChannelSuffix { get { return _clanChannelSuffix; } }
        
        [SerializeField] 
        protected string _appId = "YOUR_PHOTON_CHAT_APP_ID";
        
        [SerializeField]
        protected string _protocolVersion = "";

        [SerializeField]
        protected int _maxMessageLength = 140;

        [SerializeField] 
        protected int _reconnectTime = 1;
        
        [SerializeField] 
        protected int _reconnectTimeout = 60;
        
        [SerializeField]
        protected string _clanChannelSuffix = "chat_channel_";
    }
}
