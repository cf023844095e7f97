/*
 * Holds the market's saved state for the active quest: its id, goal kind, statistic, counters,
 * prize and display text.
 */
using Zaltanix.Core.Game.Base.Model.Quests;

namespace Zaltanix.IdleMarket.Quests
{
    public class CurrentQuestModel
    {
        public const string NO_QUEST = "-1";

        public string currentQuestId = NO_QUEST;
        public Quest.EContext context;
        public double progress;
        public string visualProgress = "";
        public string statistic;
        public double startCounter;
        public double objective;
        public double moneyPrize;
        /// <summary>
        /// The display total never drops below 1: objective 150 with startCounter 100 gives 50,
        /// while objective 100 with startCounter 100 gives 1.
        /// </summary>
        public double VisualObjective => objective - startCounter < 1 ? 1 : objective - startCounter;
    }
}
