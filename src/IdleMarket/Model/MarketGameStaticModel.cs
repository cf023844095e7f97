/*
 * Holds the game's static catalogs of generators, money vans, market evolutions, premium
 * researches, sales, sale tiers and boosters, which Json.NET fills from the keys named in the
 * attributes. Each catalog is a dictionary keyed by id, except evolutions, which is a list read by
 * index. Lookup methods read these collections directly and handle a missing id in different ways:
 * some log an error, one logs at info level, and some return null silently. The base class
 * supplies the remaining shared static models through its type arguments.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.UI.Sales;
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.corebase;
using zaltanix.resources;
using Newtonsoft.Json;
using Debug = UnityEngine.Debug;

namespace Zaltanix.IdleMarket.Model
{
    public class MarketGameStaticModel : GameStaticModel<
    InAppStaticModel,
    InGameStaticModel,
    ResourceStaticModel,
    CharacterStaticModel,
    LevelingStaticModel,
    ItemStaticModel,
    BuildingStaticModel,
    InventoryStaticModel,
    MarketConfigurationStaticModel,
    GachaSpinStaticModel,
    BundleModel,
    ArenaStaticModel,
    QuestStaticModel,
    QuestGroupStaticModel>
    {
        /// <summary>
        /// Json.NET fills this private field because of the attribute, using the "generators" key.
        /// </summary>
        [JsonProperty("generators")]
        private Dictionary<string, GeneratorStaticModel> _generatorStaticModels = new Dictionary<string, GeneratorStaticModel>();

        /// <summary>
        /// A null id makes the dictionary's ContainsKey throw ArgumentNullException before any
        /// lookup happens.
        /// </summary>
        public GeneratorStaticModel GetGeneratorStaticModel(string id)
        {
            // Returns null for an unknown id, without logging.
            if (_generatorStaticModels.ContainsKey(id))
            {
                return _generatorStaticModels[id];
            }

            return null;
        }


        /// <summary>
        /// Returns the live dictionary and not a copy, so anything a caller adds or removes changes
        /// the model's own catalog.
        /// </summary>
        public Dictionary<string, GeneratorStaticModel> GetCenerators()
        {
            return _generatorStaticModels;
        }

        [JsonProperty("bonusCars")]
        private Dictionary<string, MoneyVanStaticModel> _moneyVans = new Dictionary<string, MoneyVanStaticModel>();


        public MoneyVanStaticModel GetMoneyVan(string id)
        {
            // An unknown id logs an error and returns null. MoneyVanSystem then holds null and
            // fails on its first read.
            if (!_moneyVans.TryGetValue(id, out MoneyVanStaticModel effect))
            {
                Debug.LogError("No money van static model with id " + id);
            }
            return effect;
        }

        /// <summary>
        /// With ObjectCreationHandling.Reuse, Json.NET adds the parsed entries to this existing
        /// list instead of assigning a new one, so any entries already in the list stay in front.
        /// </summary>
        [JsonProperty("evolutions", ObjectCreationHandling = ObjectCreationHandling.Reuse)]
        private List<MarketEvolutionModel> _evolutions = new List<MarketEvolutionModel>();


        public int EvolutionCounts
        {
            get { return _evolutions.Count; }
        }


        /// <summary>
        /// An evolution past the end falls back to entry 0. This needs evolution ≥ 0 and at least
        /// one entry.
        /// </summary>
        public MarketEvolutionModel GetMarketEvolutionFor(int evolution)
        {
            // With 3 entries, evolution 2 returns entry 2, while evolution 3 logs the error and
            // returns entry 0.
            if (_evolutions.Count > evolution)
            {
                return _evolutions[evolution];
            }
            else
            {
                Debug.LogError("No evolution found " + evolution + " using evolution 0 ");
                return _evolutions[0];
            }
        }

        [JsonProperty("premiumResearches")]
        private Dictionary<string, PremiumResearchStaticModel> _premiumResearches = new Dictionary<string, PremiumResearchStaticModel>();

        public int GetResearchesCount()
        {
            return _premiumResearches.Count;
        }

        public List<string> GetResearchesTemplateIds()
        {
            // Returns a new list, so callers can change it without touching the model.
            var ids = new List<string>();
            // The ids come in the dictionary's enumeration order, which is not sorted.
            ids.AddRange(_premiumResearches.Keys);

            return ids;
        }

        public PremiumResearchStaticModel GetResearch(string id)
        {
            if (!_premiumResearches.TryGetValue(id, out var perm))
            {
                // Logs at info level only and returns null.
                Debug.Log("Research static model not found for id " + id);
                return null;
            }

            return perm;
        }

        /// <summary>
        /// The sale lookups below are keyed by template id and return null when the id is missing.
        /// </summary>
        public Dictionary<string, SaleInfoStaticModel> salesInfo = new Dictionary<string, SaleInfoStaticModel>();

        /// <summary>
        /// These public fields have no JsonProperty, so Json.NET reads them under their own field
        /// names.
        /// </summary>
        public Dictionary<string, SaleStaticModel> sales = new Dictionary<string, SaleStaticModel>();

        public Dictionary<string, SaleTierStaticModel> saleTiers = new Dictionary<string, SaleTierStaticModel>();

        /// <summary>
        /// JsonIgnore stops Json.NET from writing these get-only key views as extra properties, so
        /// the dictionaries stay the only serialized form.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> SalesInfo => salesInfo.Keys;

        public SaleInfoStaticModel GetSaleInfo(string templateId)
        {
            // When the id is absent, TryGetValue sets model to its default, null, and that value
            // is returned as is.
            salesInfo.TryGetValue(templateId, out SaleInfoStaticModel model);
            return model;
        }

        [JsonIgnore]
        public IEnumerable<string> Sales => sales.Keys;

        public SaleStaticModel GetSale(string templateId)
        {
            sales.TryGetValue(templateId, out SaleStaticModel model);
            return model;
        }

        [JsonIgnore]
        public IEnumerable<string> SaleTiers => saleTiers.Keys;

        public SaleTierStaticModel GetSaleTier(string templateId)
        {
            saleTiers.TryGetValue(templateId, out SaleTierStaticModel model);
            return model;
        }

        /// <summary>
        /// JsonPropertyAttribute is the same attribute as JsonProperty written with its full name,
        /// so this field reads the "boosters" key.
        /// </summary>
        [JsonPropertyAttribute("boosters")]
        public Dictionary<string, BoosterStaticModel> boosters = new Dictionary<string, BoosterStaticModel>();
        public BoosterStaticModel GetBooster(string id)
        {
            // Unlike the sale getters, a missing booster is reported, but the out value is still
            // null and is passed back to the caller.
            if (!boosters.TryGetValue(id, out BoosterStaticModel result))
            {
                // Logs an error and still returns null, so callers must check for it.
                Debug.LogError($"No booster with id {id} was found in the static mdoel");
            }
            return result;
        }
    }
}
