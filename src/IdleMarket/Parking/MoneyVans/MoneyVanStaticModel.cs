/*
 * Receives JSON configuration through Newtonsoft property names: one cash probability, one start
 * delay and five float arrays, with min_wait_time, max_wait_time and start_time filling the fields
 * named as spawn delays.
 */
using Newtonsoft.Json;

namespace Zaltanix.IdleMarket.Parking.MoneyVans
{
    public class MoneyVanStaticModel
    {
        [JsonProperty("cash_probability")]
        public float cashProbability;

        [JsonProperty("probabilities")]
        public float[] probabilities;

        [JsonProperty("min_amount")]
        public float[] minAmount;

        [JsonProperty("max_amount")]
        public float[] maxAmount;

        [JsonProperty("min_wait_time")]
        public float[] minSpawnDelay;

        [JsonProperty("max_wait_time")]
        public float[] maxSpawnDelay;

        [JsonProperty("start_time")]
        public float initialSpawnDelay;
    }
}
