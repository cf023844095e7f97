/*
 * Data for one market evolution; Newtonsoft.Json maps the prefab_prefix key onto prefabPrefix.
 */
using Newtonsoft.Json;

namespace Zaltanix.IdleMarket.Market
{
    public class MarketEvolutionModel
    {
        public int id;
        public double price;
        public double multiplier;
        public string scene;

        [JsonProperty("prefab_prefix")]
        public string prefabPrefix;
    }
}
