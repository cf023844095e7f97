using Newtonsoft.Json;

namespace Zaltanix.IdleMarket.Generators
{
    /// <summary>
    /// Static data of one market zone ("generators" in the game data, keyed by zone id; their order
    /// is the order in which shops unlock). A zone is a shop, a checkout or the parking, and its
    /// "production" is money per customer, customers per minute or cars per minute.
    /// Level n costs baseCost·costGrowth^n; production grows by productionGrowth per level above 1.
    /// </summary>
    public class GeneratorStaticModel
    {
        public enum eType
        {
            SHOP,
            CHECKOUT,
            PARKING
        }

        [JsonProperty("id")]
        public string id;

        /// <summary>
        /// Key of the pooled prefab that holds the zone's controller and view.
        /// </summary>
        [JsonProperty("controller")]
        public string controller;

        [JsonProperty("type")]
        public eType type;

        /// <summary>
        /// A power of two, unique per shop: customers remember the shops they visited as a bit mask.
        /// </summary>
        [JsonProperty("bit_id")]
        public int bitId;

        [JsonProperty("name_key")]
        public string nameKey;

        [JsonProperty("initial_level")]
        public int initialLevel;

        [JsonProperty("max_level")]
        public int maxLevel;

        [JsonProperty("base_cost")]
        public double baseCost;

        [JsonProperty("cost_growth")]
        public double costGrowth = 1;

        [JsonProperty("base_production")]
        public double baseProduction;

        [JsonProperty("production_growth")]
        public double productionGrowth = 1;

        /// <summary>
        /// Seconds an employee of a shop needs to serve one customer.
        /// </summary>
        [JsonProperty("time_to_produce")]
        public double timeToProduce;

        [JsonProperty("initial_employees")]
        public int initialEmployees = 1;

        [JsonProperty("employee_base_cost")]
        public double employeeBaseCost;

        [JsonProperty("employee_cost_growth")]
        public double employeeCostGrowth = 1;

        /// <summary>
        /// People a checkout lets queue at its counter.
        /// </summary>
        [JsonProperty("max_queue")]
        public int maxQueue = 4;

        /// <summary>
        /// Index of the last normal product; the products after it are the starred ones.
        /// </summary>
        [JsonProperty("max_normal_product")]
        public int maxNormalProduct;

        [JsonProperty("products")]
        public Product[] products = new Product[0];

        [JsonProperty("research")]
        public Research research = new Research();

        /// <summary>
        /// What a shop sells from a level on; its multiplier scales the money per customer.
        /// </summary>
        public class Product
        {
            [JsonProperty("level")]
            public int level;

            [JsonProperty("multiplier")]
            public double multiplier = 1;

            [JsonProperty("name_key")]
            public string nameKey;

            [JsonProperty("icon")]
            public string icon;
        }

        /// <summary>
        /// The office manager's improvement of a shop: each level adds bonusPerLevel to the money
        /// per customer (0.1 is +10 %).
        /// </summary>
        public class Research
        {
            [JsonProperty("max_level")]
            public int maxLevel;

            [JsonProperty("base_cost")]
            public double baseCost;

            [JsonProperty("cost_growth")]
            public double costGrowth = 1;

            [JsonProperty("bonus_per_level")]
            public double bonusPerLevel;

            [JsonProperty("name_key")]
            public string nameKey;

            [JsonProperty("description_key")]
            public string descriptionKey;

            [JsonProperty("missing_building_key")]
            public string missingBuildingKey;

            [JsonProperty("icon")]
            public string icon;

            [JsonProperty("bonus_icon")]
            public string bonusIcon;
        }
    }
}
