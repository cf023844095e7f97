using System.Collections.Generic;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Quests;

namespace Zaltanix.IdleMarket.Saves
{
    /// <summary>
    /// What is kept of a market between two sessions, locally and on the server: the MarketModel's
    /// lasting values and one GeneratorSaveModel per zone. timestamp is the server time of the save,
    /// -1 for a market that was never saved.
    /// </summary>
    public class SaveModel
    {
        public const int NEVER_SAVED = -1;

        public int marketType = 1;
        public int evolution;
        public int timestamp = NEVER_SAVED;
        public double money;
        public double moneyPending;
        public Dictionary<string, double> statistics = new Dictionary<string, double>();
        public int finishVideoPowerUpTimestamp;
        public CurrentQuestModel currentQuest = new CurrentQuestModel();
        public bool videoPrizeToCollect;
        public int videosWatchedForAdCampaign;
        public int customersServed;
        public float elapsedTime;
        public int shopsBuilded;

        public Dictionary<string, GeneratorSaveModel> zones = new Dictionary<string, GeneratorSaveModel>();

        /// <summary>
        /// A market as it starts: every zone at the level and with the employees of its static data.
        /// </summary>
        public static SaveModel CreateInitialModel(MarketGameStaticModel staticModel)
        {
            var model = new SaveModel();

            foreach (KeyValuePair<string, GeneratorStaticModel> generator in staticModel.GetCenerators())
            {
                GeneratorStaticModel template = generator.Value;
                model.zones[generator.Key] = new GeneratorSaveModel
                {
                    id = generator.Key,
                    templateId = generator.Key,
                    level = template.initialLevel,
                    employeesGifted = template.initialEmployees,
                    maxPeopleInQueue = template.maxQueue,
                };

                if (template.type == GeneratorStaticModel.eType.SHOP && template.initialLevel > 0)
                {
                    model.shopsBuilded++;
                }
            }

            return model;
        }
    }
}
