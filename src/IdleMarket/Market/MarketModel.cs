/*
 * Holds the mutable state of one market: money, evolution, quest, video rewards, counters, zone
 * models keyed by id with their controllers, people and their queues. Production totals add up
 * only zones flagged as shops. The selling-point lookups walk zones in the dictionary's
 * enumeration order and skip non-shop zones, so that order decides which shop is next or previous.
 */
using System.Collections.Generic;
using System.Linq;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Quests;
using JetBrains.Annotations;


namespace Zaltanix.IdleMarket.Market
{
    public class MarketModel
    {
        public int marketType = 1;
        public int evolution = 0;
        public bool readyToEvolve = false;
        public int timestamp;
        public double money;
        public double moneyPending; //utilizado apenas para desbloqueio do proximo estabelecimento todo em dinheiro
        public Dictionary<string, double> statistics = new Dictionary<string, double>();
        public int finishVideoPowerUpTimestamp; //check if the beneficity is still on (power up by watching video)
        public CurrentQuestModel currentQuest = new CurrentQuestModel();
        public bool videoPrizeToCollect; //is there a prize to be collect?
        public int videosWatchedForAdCampaign = 0;

        //qtd total de clientes atendidos
        public int customersServed;
        public float elapsedTime;

        public Dictionary<string, GeneratorModel> zones = new Dictionary<string, GeneratorModel>();
        public Dictionary<string, GeneratorControllerBase> generatorControllers = new Dictionary<string, GeneratorControllerBase>();
        public Dictionary<int, PeopleModel> people = new Dictionary<int, PeopleModel>();
        /// <summary>
        /// The getter indexes zones["PARKING"] directly and throws KeyNotFoundException when no
        /// zone has that key. The setter adds or replaces the entry.
        /// </summary>
        [CanBeNull] public GeneratorModel parkingModel {
            get
            {
                return zones["PARKING"];
            }
            set
            {
                zones["PARKING"] = value;
            }
        }
        
        /// <summary>
        /// Needs a controller under PARKING that is a ParkingController; a missing key or another
        /// type throws.
        /// </summary>
        [CanBeNull] public ParkingController parkingController => (ParkingController) generatorControllers["PARKING"];

        public List<int> queueNextZone = new List<int>();
        public List<int> queueCheckout = new List<int>();

        //Multiplicador para indicar a alteração do custo do pedestre ao pularmos para um novo mercado
        public double costMultiplier = 1;
        public double evolutionMultiplier = 1;
        public int peopleCounter = 0;

        public int InParkingCounter = 0;

        public int shopsBuilded = 0;

        /// <summary>
        /// Adds each shop's per-minute production; zones whose isShop is false are skipped.
        /// </summary>
        public double TotalProductionPerMinute
        {
            get
            {
                double totalProdutionPerSecond = 0;
            
                foreach (GeneratorModel generator in zones.Values)
                {
                    if (!generator.isShop) continue;
                    totalProdutionPerSecond += generator.TotalProductionPerMinute;
                }

                return totalProdutionPerSecond;
            }
        }

        public double TotalProductionPerSecond
        {
            // Example: 120 per minute gives 2 per second.
            get { return TotalProductionPerMinute / 60; }
        }

        public bool HasNextSellingPoint(GeneratorModel current)
        {
            return FindNextBuiltSellingPoint(current) != null;
        }
        
        /// <summary>
        /// FindPreviousBuiltSellingPoint does not check IsBuilt itself, so the check is done here.
        /// </summary>
        public bool HasPreviousSellingPoint(GeneratorModel current)
        {
            GeneratorModel previous = FindPreviousBuiltSellingPoint(current);
            return previous != null && previous.IsBuilt;
        }
        
        /// <summary>
        /// Returns only the shop directly after current, and only when it is built. An unbuilt next
        /// shop yields null even if a later shop is built. The result is also null when current is
        /// the last shop or is not in zones.
        /// </summary>
        public GeneratorModel FindNextBuiltSellingPoint(GeneratorModel current)
        {
            bool foundCurrent = false;
            foreach (GeneratorModel generator in zones.Values)
            {
                if (!generator.isShop) continue;
                if (foundCurrent)
                {
                    return generator.IsBuilt ? generator : null;
                }
                else if (generator == current)
                {
                    foundCurrent = true;
                }
            }
                
            return null;
        }

        public GeneratorModel FindPreviousBuiltSellingPoint(GeneratorModel current)
        {
            bool foundCurrent = false;
            // Reverse walks the values backwards, so the first shop met after current is the one
            // directly before it. It is returned whether it is built or not.
            foreach (GeneratorModel generator in zones.Values.Reverse())
            {
                if (!generator.isShop) continue;
                if (foundCurrent)
                {
                    return generator;
                }
                else if (generator == current)
                {
                    foundCurrent = true;
                }
            }
            return null;
        }
    }
}
