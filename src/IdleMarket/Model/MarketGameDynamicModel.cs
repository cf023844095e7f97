/*
 * Extends the saved per-player game state with premium research and zensabex entries keyed by
 * string id, and exposes lookups over them.
 */
using zaltanix.corebase;

using System.Collections.Generic;
using Zaltanix.Zensabex;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Quests;
using Zaltanix.Game;
using Zaltanix.IdleMarket.PremiumResearch;
using Newtonsoft.Json;

namespace Zaltanix.IdleMarket.Model
{
    public class MarketGameDynamicModel : GameDynamicModel
    {
        protected Dictionary<string, PremiumResearchDynamicModel> _premiumResearches = new Dictionary<string, PremiumResearchDynamicModel>();
        public Dictionary<string, ZensabexGameDynamicModel> _zensabex = new Dictionary<string, ZensabexGameDynamicModel>();

        /// <summary>
        /// Reuse makes Json.NET fill the dictionary the getter returns, and null values are
        /// skipped. A value given to the setter goes to _jsonSystem.PopulateDictionary together
        /// with the existing dictionary, so the field itself is never replaced.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, PremiumResearchDynamicModel> premiumResearches { set { _jsonSystem.PopulateDictionary(_premiumResearches, value); } get { return _premiumResearches; } }

        public PremiumResearchDynamicModel GetPremiumResearch(string id)
        {
            // An unknown id returns null, because TryGetValue leaves model at its default.
            _premiumResearches.TryGetValue(id, out PremiumResearchDynamicModel model);
            return model;
        }

        public Dictionary<string, QuestDynamicModel> GetQuests()
        {
            // Returns the inherited dictionary itself, so changes a caller makes land in this
            // model.
            return _quests;
        }

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, ZensabexGameDynamicModel> zensabex { set { _jsonSystem.PopulateDictionary(_zensabex, value); } get { return _zensabex; } }
    }
}
