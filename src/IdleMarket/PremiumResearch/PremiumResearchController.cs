/*
 * Maps each premium research type to an applicator object and uses it to push a saved research's
 * effect into the game. Initialize builds the type-to-applicator table and has the Zenject
 * container fill each applicator's injected fields. RefreshResearch and RefreshAll read that
 * table, so Initialize must run before either of them. RefreshResearch looks up the dynamic entry,
 * finds its static definition by template id, and hands both to the applicator chosen by the
 * static type. Each missing piece is logged as an error instead of thrown.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.PremiumResearch.Applicators;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.PremiumResearch
{
    public class PremiumResearchController 
    {
        [Inject(Id = "localplayer")]
        private MarketGameDynamicModel _gameDynamicModel;

        [Inject] private MarketGameStaticModel _gameStaticModel;
        
        [Inject] private DiContainer _container;

        /// <summary>
        /// Built once in Initialize and holds exactly one applicator per listed type; a type not
        /// listed here ends in the "Applicator not found" log.
        /// </summary>
        private Dictionary<PremiumResearchStaticModel.eResearchType, ApplicatorBase> _researhApplicator;

        public void Initialize()
        {
            _researhApplicator = new Dictionary<PremiumResearchStaticModel.eResearchType, ApplicatorBase>
            {
                {PremiumResearchStaticModel.eResearchType.FAMILY_MULT, new ApplicatorFamilyMult() },
                {PremiumResearchStaticModel.eResearchType.CLIENTS_SPEED, new ApplicatorClientsSpeed()},
                {PremiumResearchStaticModel.eResearchType.SHOP_SPEED_MULT, new ApplicatorShopSpeed()},
                {PremiumResearchStaticModel.eResearchType.CASHIER_SPEED_MULT, new ApplicatorCashierSpeed()},
                {PremiumResearchStaticModel.eResearchType.SALARY_COST_MULT, new ApplicatorSalaryCost()},
                {PremiumResearchStaticModel.eResearchType.CASHIER_COST_MULT, new ApplicatorCashierCost()},
                {PremiumResearchStaticModel.eResearchType.EVOLUTION_MULT, new ApplicatorEvolutionMult()},
                {PremiumResearchStaticModel.eResearchType.MAX_VIDEO_POWER_UP, new ApplicatorVideoPowerUp()},
                {PremiumResearchStaticModel.eResearchType.SHOP_COST_MULT, new ApplicatorShopCost()},
                {PremiumResearchStaticModel.eResearchType.VIP_REWARD_BONUS_MULT, new ApplicatorRewardVIP()},
                {PremiumResearchStaticModel.eResearchType.GENERAL_MANAGER, new ApplicatorGeneralManager()},
                {PremiumResearchStaticModel.eResearchType.QUALITY_SEAL, new ApplicatorQualitySeal()},
                {PremiumResearchStaticModel.eResearchType.MONEY_VAN_MULT, new ApplicatorMoneyVanMult()},
            };
            
            // The applicators are created with new, so the container injects them here; without
            // this step any [Inject] members they declare stay unset.
            foreach (var a in _researhApplicator.Values)
            {
                _container.Inject(a);
            }
            
        }

        public void RefreshAll()
        {
            // Passes each entry's templateId, which RefreshResearch then uses as the key into
            // premiumResearches.
            foreach (var r in _gameDynamicModel.premiumResearches.Values)
            {
                RefreshResearch(r.templateId);
            }
        }

        public void RefreshResearch(string dynamicId)
        {
            if (_gameDynamicModel.premiumResearches.ContainsKey(dynamicId))
            {
                var dyn = _gameDynamicModel.premiumResearches[dynamicId];
                var stat = _gameStaticModel.GetResearch(dyn.templateId);

                // Apply runs only when both the static definition and an applicator exist; the two
                // else branches tell those failures apart in the log.
                if(stat != null && _researhApplicator.TryGetValue(stat.type, out var app))
                {
                    app.Apply(dyn, stat);
                }
                else if(stat == null)
                {
                    Debug.LogError($"Research static is null for ID {dynamicId}");
                }
                else
                {
                    Debug.LogError($"Applicator not found for dynamic research {dynamicId} with type {stat.type}");
                }
            }
            else
            {
                Debug.LogError($"Research with id {dynamicId} not found in dynamic data");
            }
        }
    }
}
