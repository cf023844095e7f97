using System;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.PremiumResearch;
using zaltanix.coreserver.controllers;
using Zenject;

namespace Zaltanix.IdleMarket.Generators
{
    /// <summary>
    /// Runtime state of one market zone (a shop, a checkout or the parking): its static data, the
    /// levels, employees and research the player bought, and the prices and production that follow.
    /// Production is money per customer for a shop, customers per minute for a checkout and cars
    /// per minute for the parking. Prices and production apply the market's evolution and cost
    /// multipliers, the premium research multipliers and, for shops, the video power-up.
    /// </summary>
    public class GeneratorModel
    {
        public class Factory : Factory<GeneratorStaticModel, MarketModel, GeneratorModel>
        {
        }

        /// <summary>
        /// Money per customer of a shop while the video power-up (ad campaign) runs.
        /// </summary>
        public const double VIDEO_POWER_UP_MULTIPLIER = 2;

        [Inject] private PremiumResearchRuntimeModel _premiumResearch;
        [Inject] private ServerTimeController _serverTimeController;

        private readonly GeneratorStaticModel _staticModel;
        private readonly MarketModel _marketModel;

        public string id;
        public string templateId;
        public string controller;
        public bool isShop;
        public bool isCheckout;
        public int bitId;

        public int level;
        public int employeesBought;
        public int employeesGifted;
        public int researchLevel;
        public int maxPeopleInQueue;

        public double speedMultiplier = 1.0;
        public double costMultiplier = 1.0;
        public double productionMultiplier = 1.0;

        /// <summary>
        /// Time the parking has counted towards its next car.
        /// </summary>
        public double _elapsedTime;

        public List<EmployeeModel> shopEmployees = new List<EmployeeModel>();
        public List<PeopleController> queueCheckout = new List<PeopleController>();

        public GeneratorModel(GeneratorStaticModel staticModel, MarketModel marketModel)
        {
            _staticModel = staticModel;
            _marketModel = marketModel;

            id = staticModel.id;
            templateId = staticModel.id;
            controller = staticModel.controller;
            isShop = staticModel.type == GeneratorStaticModel.eType.SHOP;
            isCheckout = staticModel.type == GeneratorStaticModel.eType.CHECKOUT;
            bitId = staticModel.bitId;

            level = staticModel.initialLevel;
            employeesGifted = staticModel.initialEmployees;
            maxPeopleInQueue = staticModel.maxQueue;

            SyncEmployees();
        }

        public GeneratorStaticModel StaticModel => _staticModel;

        public bool IsBuilt => level > 0;

        /// <summary>
        /// Set while a booster runs on this zone: its employees and cashiers serve at once.
        /// </summary>
        public bool IsBoosted { get; set; }

        public int TotalEmployees => employeesBought + employeesGifted;

        public int MaxQueue => maxPeopleInQueue;

        public int MaxLevel => _staticModel.maxLevel;

        public bool CanLevelUp => level < MaxLevel;

        public float LevelProgress => MaxLevel <= 0 ? 1f : Math.Min(1f, level / (float)MaxLevel);

        public double BuildCost => GetLevelUpPriceForLevel(0);

        /// <summary>
        /// Seconds one employee of a shop needs per customer; for a checkout, seconds per customer.
        /// </summary>
        public double TimeToProduce
        {
            get
            {
                if (isCheckout)
                {
                    return 60d / GetCurrentProduction();
                }

                return _staticModel.timeToProduce * PremiumResearch.GetSpeedMultiplier(id) / speedMultiplier;
            }
        }

        /// <summary>
        /// Customers a built shop serves per minute with all its employees.
        /// </summary>
        public float ClientsPerMinute
        {
            get
            {
                if (!isShop || !IsBuilt || TimeToProduce <= 0) return 0;
                return (float)(TotalEmployees * 60d / TimeToProduce);
            }
        }

        /// <summary>
        /// Money a built shop makes per minute when its employees never wait for customers.
        /// </summary>
        public double TotalProductionPerMinute
        {
            get
            {
                if (!isShop || !IsBuilt || TimeToProduce <= 0) return 0;
                return TotalEmployees * 60d / TimeToProduce * GetCurrentProduction();
            }
        }

        #region Products

        public int ProductsCount => _staticModel.products.Length;

        public int ProductIndex => FindIndexForLevel(level);

        public int MaxNormalLevel => _staticModel.maxNormalProduct;

        public string NameKey => _staticModel.nameKey;

        public string ProductNameKey => ProductsCount == 0 ? NameKey : _staticModel.products[ProductIndex].nameKey;

        public string ProductIconName => GetIconNameForProduct(ProductIndex);

        /// <summary>
        /// The last product whose level has been reached (the first product when none has).
        /// </summary>
        public int FindIndexForLevel(int forLevel)
        {
            int index = 0;
            for (int i = 0; i < ProductsCount; i++)
            {
                if (_staticModel.products[i].level <= forLevel)
                {
                    index = i;
                }
            }
            return index;
        }

        public int GetLevelRequiredForProduct(int productIndex)
        {
            return _staticModel.products[productIndex].level;
        }

        public double GetMultiplierForProduct(int productIndex)
        {
            if (productIndex < 0 || productIndex >= ProductsCount) return 1;
            return _staticModel.products[productIndex].multiplier;
        }

        public string GetIconNameForProduct(int productIndex)
        {
            if (productIndex < 0 || productIndex >= ProductsCount) return null;
            return _staticModel.products[productIndex].icon;
        }

        /// <summary>
        /// Share of the levels between the current product and the next one already reached; 1 on
        /// the last product.
        /// </summary>
        public float ProgressToNextProduct
        {
            get
            {
                int index = ProductIndex;
                if (index >= ProductsCount - 1) return 1f;

                int from = GetLevelRequiredForProduct(index);
                int to = GetLevelRequiredForProduct(index + 1);
                if (to <= from) return 1f;
                return Math.Max(0f, Math.Min(1f, (level - from) / (float)(to - from)));
            }
        }

        #endregion

        #region Prices

        /// <summary>
        /// Price of going from forLevel to the next level.
        /// </summary>
        public double GetLevelUpPriceForLevel(int forLevel)
        {
            double price = _staticModel.baseCost * Math.Pow(_staticModel.costGrowth, forLevel);
            price *= _marketModel.costMultiplier * costMultiplier;

            if (isShop)
            {
                price *= PremiumResearch.GetCostMultiplier(id);
            }
            else if (isCheckout)
            {
                price *= PremiumResearch.cashierCostMultiplier;
            }

            return price;
        }

        public double GetLevelUpPrice()
        {
            return GetLevelUpPriceForLevel(level);
        }

        public double GetCostNextEmployee()
        {
            return _staticModel.employeeBaseCost * Math.Pow(_staticModel.employeeCostGrowth, employeesBought) *
                   _marketModel.costMultiplier * PremiumResearch.salaryReduction;
        }

        #endregion

        #region Production

        public double GetCurrentProduction()
        {
            return IsVideoPowerUpActive ? GetCurrentProductionWithVideo() : GetCurrentProductionWithNoVideo();
        }

        public double GetCurrentProductionWithVideo()
        {
            double production = GetCurrentProductionWithNoVideo();
            return isShop ? production * VIDEO_POWER_UP_MULTIPLIER : production;
        }

        public double GetCurrentProductionWithNoVideo()
        {
            double production = _staticModel.baseProduction *
                                Math.Pow(_staticModel.productionGrowth, Math.Max(level, 1) - 1) *
                                productionMultiplier;

            if (isShop)
            {
                production *= GetMultiplierForProduct(ProductIndex);
                production *= 1 + CurrentResearchLevelBonus;
                production *= _marketModel.evolutionMultiplier * PremiumResearch.evolutionMultiplier;
            }
            else if (isCheckout)
            {
                production *= PremiumResearch.cashierSpeedMutliplier * speedMultiplier;
            }

            return production;
        }

        private bool IsVideoPowerUpActive
        {
            get { return _marketModel.finishVideoPowerUpTimestamp > _serverTimeController.GetServerTimestamp(); }
        }

        #endregion

        #region Research

        public int MaxResearchLevel => _staticModel.research.maxLevel;

        public bool CanLevelUpResearch => researchLevel < MaxResearchLevel;

        public float ResearchLevelsProgress =>
            MaxResearchLevel <= 0 ? 1f : Math.Min(1f, researchLevel / (float)MaxResearchLevel);

        public double NextLevelResearchCost =>
            _staticModel.research.baseCost * Math.Pow(_staticModel.research.costGrowth, researchLevel) *
            _marketModel.costMultiplier;

        /// <summary>
        /// Extra share of money per customer the research gives (0.2 is +20 %).
        /// </summary>
        public double CurrentResearchLevelBonus => researchLevel * _staticModel.research.bonusPerLevel;

        public string ResearchNameKey => _staticModel.research.nameKey;
        public string ResearchDescriptionKey => _staticModel.research.descriptionKey;
        public string ResearchMissingBuildingKey => _staticModel.research.missingBuildingKey;
        public string ResearchIconName => _staticModel.research.icon;
        public string ResearchBonusIconName => _staticModel.research.bonusIcon;

        #endregion

        /// <summary>
        /// Keeps one EmployeeModel per employee, adding or dropping the last ones.
        /// </summary>
        public void SyncEmployees()
        {
            while (shopEmployees.Count < TotalEmployees)
            {
                shopEmployees.Add(new EmployeeModel(shopEmployees.Count));
            }

            while (shopEmployees.Count > TotalEmployees && shopEmployees.Count > 0)
            {
                shopEmployees.RemoveAt(shopEmployees.Count - 1);
            }
        }

        private PremiumResearchRuntimeModel PremiumResearch => _premiumResearch;
    }
}
