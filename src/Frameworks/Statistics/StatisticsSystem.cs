/*
 * Reads and advances the local player's statistics. Each call looks the statistic up in the
 * injected warehouse first. If it is absent there, the call builds one through the factory from
 * the dynamic model injected under the localplayer id. Only AddProgress treats a statistic found
 * in neither place as an error; the getters fall back to a default supplied by the caller.
 */
using Zaltanix.Core.Game.Base.Model.Statistics;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace Zaltanix.Frameworks.Statistics
{
    public class StatisticsSystem : IStatisticsProvider
    {
        [Inject] private Statistic.Factory _statisticFactory;
        [Inject] private IWarehouse<Statistic> _statisticsWarehouse;
        [Inject(Id = "localplayer")] private zaltanix.corebase.IGameDynamicModel _gameDynamicModel;
        
        public void AddProgress(string statisticId, int amount)
        {
            Statistic statistic = _statisticsWarehouse.Find(statisticId);
            if(statistic == null)
            {
                StatisticsDynamicModel dmodel = _gameDynamicModel.GetStatistic(statisticId);
                if(dmodel == null)
                {
                    throw new System.ArgumentException("No statistic found with id " + statisticId + ". Make sure it's being created by the server and loaded in the game dynamic model during login/register.");
                }
                statistic = _statisticFactory.Create(dmodel);
            }
            
            // Negative amounts are clamped to zero, so progress never goes down here: an amount of
            // -5 adds nothing, while 3 raises int_value from 10 to 13.
            if (amount < 0)
            {
                amount = 0;
            }
            
            statistic.Data.int_value += amount;
        }

        public int GetProgressValue(string statisticId, int defaultvalue = 0)
        {
            Statistic statistic = _statisticsWarehouse.Find(statisticId);
            if (statistic == null)
            {
                StatisticsDynamicModel dmodel = _gameDynamicModel.GetStatistic(statisticId);
                if(dmodel == null)
                {
                    // A statistic unknown to both sources yields defaultvalue instead of an
                    // exception.
                    return defaultvalue;
                }
                statistic = _statisticFactory.Create(dmodel);
            }

            return statistic.Data.int_value;
        }

        /// <summary>
        /// Gives the same result as GetProgressMessage, which is the statistic's string_value and
        /// not its number converted to text.
        /// </summary>
        public string GetProgressValueAsString(string statisticId, string defaultvalue = "none")
        {
            return GetProgressMessage(statisticId, defaultvalue);
        }

        public string GetProgressMessage(string statisticId, string defaultvalue = "none")
        {
            Statistic statistic = _statisticsWarehouse.Find(statisticId);
            if (statistic == null)
            {
                StatisticsDynamicModel dmodel = _gameDynamicModel.GetStatistic(statisticId);
                if(dmodel == null)
                {
                    return defaultvalue;
                }
                statistic = _statisticFactory.Create(dmodel);
            }

            return statistic.Data.string_value;
        }
    }
}
