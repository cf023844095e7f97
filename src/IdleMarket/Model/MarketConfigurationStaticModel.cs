using zaltanix.corebase;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.IdleMarket.Model
{
    /// <summary>
    /// The idle market's general settings. The values read through static members are copied
    /// from the data when the model is injected (TaskInjectStaticModels), after the game data
    /// has loaded.
    /// </summary>
    public class MarketConfigurationStaticModel : ConfigurationStaticModel
    {
        /// <summary>
        /// Walking speed of the customers.
        /// </summary>
        [JsonProperty("client_speed")]
        public float clientSpeed;

        [JsonProperty("is_zensabex_enabled")]
        public bool isZensaBexEnabled;

        [JsonProperty("max_time_in_waiting_zone")]
        private float _maxTimeInWaitingZone;

        [JsonProperty("video_wait_time")]
        private int _videoWaitTime;

        [JsonProperty("video_power_up_duration")]
        private int _videoPowerUpDuration;

        [JsonProperty("max_video_power_up_duration")]
        private int _maxVideoPowerUpDuration;

        /// <summary>
        /// Seconds a customer waits for a shop before giving up.
        /// </summary>
        public static float maxTimeInWaitingZone;

        /// <summary>
        /// Seconds between two videos that extend the video power-up.
        /// </summary>
        public static int videoWaitTime;

        /// <summary>
        /// Seconds of power-up one video adds.
        /// </summary>
        public static int videoPowerUpDuration;

        /// <summary>
        /// Most seconds of power-up that can be stored.
        /// </summary>
        public static int maxVideoPowerUpDuration;

        [Inject]
        public void OnInject()
        {
            maxTimeInWaitingZone = _maxTimeInWaitingZone;
            videoWaitTime = _videoWaitTime;
            videoPowerUpDuration = _videoPowerUpDuration;
            maxVideoPowerUpDuration = _maxVideoPowerUpDuration;
        }
    }
}
