/*
 * Tracks the market's single active quest from the shared quest group. It picks the next open
 * quest, copies its goal into the market model's currentQuest, and recomputes progress from market
 * statistics. Init must run first, since it supplies the market system and dynamic model that
 * every other method reads. RefreshQuests wraps server quest data into Quest objects in the
 * warehouse, NextQuest and StartQuest choose and set up the active quest, and UpdateQuestProgress
 * turns the live statistic into a ratio from 0 to 1 plus a display string, firing the completion
 * listeners once. Claim sends the claim call and moves to the next quest on success.
 */
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Rewards;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.IdleMarket.Market;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.quests;
using zaltanix.corebase;
using Zaltanix.IdleMarket.Model;
using System;
using Zaltanix.Core.Game.Base.Model.Quests.Inputs;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.Utils.Managers;
using UnityEngine;
using Zenject;
using Zaltanix.IdleMarket.GameLogic.Vehicles.Moves;
using Zaltanix.IdleMarket.GameLogic.Vehicles;
using Zaltanix.IdleMarket.PremiumSeals;

namespace Zaltanix.IdleMarket.Quests
{
    public class QuestController
    {
        #region Dependencies
        private MarketSystem _marketSystem;
        
        [Inject]
        private IWarehouse<Quest> _questsWarehouse;
        
        [Inject]
        private CallFactory _callFactory;
        
        private MarketGameDynamicModel _gameDynamicModel;
        
        [Inject]
        private IGameStaticModel _gameStaticModel;
        
        #endregion

        #region Privates
        private MarketModel _marketModel;
        private Action _onQuestCompleted;
        private Quest _currentQuestModel;
        #endregion

        /// <summary>
        /// Registers quests first so the warehouse lookups below can find the saved quest id; a
        /// missing id, an unknown saved quest or an already claimed one all lead to NextQuest.
        /// </summary>
        public void Init(MarketSystem marketSystem, MarketGameDynamicModel marketGameDynamicModel)
        {
            _gameDynamicModel = marketGameDynamicModel;
            _marketSystem = marketSystem;
            _marketModel = _marketSystem.GetModel();
            
            RefreshQuests();

            if (_marketModel.currentQuest.currentQuestId == CurrentQuestModel.NO_QUEST)
            {
                NextQuest();
                return;
            }
            
            UpdateQuestProgress();
            
            // Check current quest
            _currentQuestModel = _questsWarehouse.Find(_marketModel.currentQuest.currentQuestId);

            // A claimed quest can't be active again, so the controller moves past it.
            if (_currentQuestModel != null && _currentQuestModel.IsClaimed)
            {
                NextQuest();
                return;
            }

            if (_currentQuestModel == null)
            {
                NextQuest();
            }
        }

        /// <summary>
        /// Before returning, copies the locally computed progress and display text into the quest's
        /// data, so readers of the Quest see the same values as the market model.
        /// </summary>
        public Quest GetCurrentQuestModel()
        {
            if (_currentQuestModel == null)
            {
                return null;
            }
            
            LinkProgressFromLocalQuest(_currentQuestModel);
            return _currentQuestModel;
        }

        
        
        /// <summary>
        /// Uses +=, so listeners accumulate; adding the same delegate twice makes it fire twice per
        /// completion.
        /// </summary>
        public void SetListener(Action onCompletedListener)
        {
            _onQuestCompleted += onCompletedListener;
        }


        /// <summary>
        /// Claims the quest whose id is saved in the market model, within the market quest group.
        /// OnOk pays the reward (the server counts the gems); a refused claim goes to OnCancel.
        /// </summary>
        public void Claim(Action<CallQuestsClaim> OnOk, Action<CallQuestsClaim> OnCancel)
        {
            var call = _callFactory.Create<CallQuestsClaim>();
            call.QuestGroup = QuestConstants.GAME_QUEST_GROUP;
            call.QuestId = _marketModel.currentQuest.currentQuestId;


            // On success NextQuest runs before OnOk, so inside OnOk the market model already holds
            // the next quest; a failed call leaves the current quest untouched.
            call.Call((rq) =>
                {
                    NextQuest();
                    OnOk?.Invoke((CallQuestsClaim)rq);
                }, 
                (rq) =>
                {
                    OnCancel?.Invoke((CallQuestsClaim)rq);
                });
        }
        
        

        /// <summary>
        /// Walks the group's quest ids in order and starts the first one that is registered, not
        /// completed and not claimed. If none qualifies, the active quest is set to null while
        /// currentQuestId keeps its last value.
        /// </summary>
        public void NextQuest()
        {
            RefreshQuests();
            var questGroup = _gameDynamicModel.GetQuestGroup(QuestConstants.GAME_QUEST_GROUP);
            
            foreach (var questId in questGroup.quests)
            {
                var quest = _questsWarehouse.Find(questId);
                if (quest != null && !quest.IsCompleted && !quest.IsClaimed)
                {
                    StartQuest(quest);
                    UpdateQuestProgress();
                    return;
                }
            }
            
            _currentQuestModel = null;
        }

        /// <summary>
        /// Compares the raw statistic with objective directly, which also works for Delta goals
        /// because StartQuest already added startCounter: start 40 and target 10 give objective 50,
        /// so the quest completes at 50.
        /// </summary>
        public bool IsCurrentQuestCompleted()
        {
            if (_currentQuestModel == null)
            {
                return false;
            }

            var marketcurrentQuest = _marketModel.currentQuest;
            var targetValue = marketcurrentQuest.objective;
            var realValue = _marketSystem.GetStatistic(marketcurrentQuest.statistic, 0);

            return realValue >= targetValue;
        }

        public void UpdateQuestProgress()
        {
            if (_currentQuestModel == null)
            {
                return;
            }
            var currentQuest = _marketModel.currentQuest;
            
            if (_currentQuestModel.IsClaimed)
            {
                currentQuest.progress = 1;
                FormatVisualProgress(currentQuest.VisualObjective, currentQuest.VisualObjective);
                return;
            }
            
            var realValue = _marketSystem.GetStatistic(currentQuest.statistic, 0);
            if (realValue >= currentQuest.objective)
            {
                // Listeners fire only when progress changes to 1, so later calls on a finished
                // quest don't repeat the event.
                if (currentQuest.progress != 1)
                {
                    _onQuestCompleted?.Invoke();
                }
                currentQuest.progress = 1;
                FormatVisualProgress(currentQuest.VisualObjective, currentQuest.VisualObjective);
                return;
            }


            // Accumulated goals count the whole statistic: 30 of 120 gives progress 0.25 and
            // display text built from 30 and 120.
            if (currentQuest.context == Quest.EContext.Accumulated)
            {
                currentQuest.progress = realValue / currentQuest.objective;
                FormatVisualProgress(realValue, currentQuest.VisualObjective);
                return;
            }
            
            // Delta goals count from the start snapshot: startCounter 100, objective 150 and
            // statistic 130 give 30 of 50, which is progress 0.6.
            var currentValue = realValue - currentQuest.startCounter;
            var targetValue = currentQuest.objective - currentQuest.startCounter;
            currentQuest.progress = currentValue / targetValue;
            FormatVisualProgress(currentValue, targetValue);
            
            // A statistic that fell below its start snapshot yields a negative ratio, which is
            // reset here to 0 and the text redrawn.
            if(currentQuest.progress < 0)
            {
                currentQuest.progress = 0;
                FormatVisualProgress(0, currentQuest.VisualObjective);
            }
            if (currentQuest.progress > 1)
            {
                currentQuest.progress = 1;
                FormatVisualProgress(currentQuest.VisualObjective, currentQuest.VisualObjective);
            }
        }

        /// <summary>
        /// Values under one million use the short form without decimals and larger ones the plain
        /// short form; the result is written straight into currentQuest.visualProgress as value,
        /// unit, slash, value, unit.
        /// </summary>
        public void FormatVisualProgress(double current, double total)
        {
            var progressUnit = "";
            var objectiveUnit = "";

            var progress = current < 1000000?
                    current.ToShortNoDecimalsUnit(out progressUnit)
                :    
                    current.ToShortUnit(out progressUnit);

            var objective = total < 1000000?
                    total.ToShortNoDecimalsUnit(out objectiveUnit)
                :    
                    total.ToShortUnit(out objectiveUnit);

            _marketModel.currentQuest.visualProgress = progress + " " + progressUnit + "/" + objective + " " + objectiveUnit ;
        }
        
        
        /*
         * PRIVATE METHODS
         */
        
        private void StartQuest(Quest q)
        {
            // Only goal, parameter and reward index 0 are read, so a quest's later goals or
            // rewards don't affect this controller.
            _currentQuestModel = q;
            _marketModel.currentQuest.currentQuestId = q.Id;
            _marketModel.currentQuest.context = q.GoalContext[0];
            
            var statistic = q.GetParameter(0);
            var target = q.GetTargetValueDouble(0);
            
            var rewardId = q.GetResourceRewardId(0);
            
            // moneyPrize is set only for a reward matching MONEY_RESOURCE; any other reward stores
            // 0.
            if (rewardId == QuestConstants.MONEY_RESOURCE)
            {
                _marketModel.currentQuest.moneyPrize = q.GetResourceRewardAmount(0);
            }
            else
            {
                _marketModel.currentQuest.moneyPrize = 0;
            }

            _marketModel.currentQuest.statistic = statistic;
            
            // Delta goals snapshot the current statistic and shift the objective by it, so target
            // 10 with statistic 40 stores startCounter 40 and objective 50; other goals use the
            // target as it is.
            if (q.GoalContext[0] == Quest.EContext.Delta)
            {
                // Save counter on start
                _marketModel.currentQuest.startCounter = _marketSystem.GetStatistic(statistic, 0);
                _marketModel.currentQuest.objective = target + _marketModel.currentQuest.startCounter;
            }
            else
            {
                _marketModel.currentQuest.startCounter = 0;
                _marketModel.currentQuest.objective = target;
            }
        }

        /// <summary>
        /// Creates a Quest for each dynamic entry the warehouse lacks, keyed by the dynamic key.
        /// Entries already registered are not rebuilt, and entries whose static template is missing
        /// are skipped without a log.
        /// </summary>
        private void RefreshQuests()
        {
            var questsDynData = _gameDynamicModel.GetQuests();
            foreach (var questDyn in questsDynData)
            {

                var questReg = _questsWarehouse.Find(questDyn.Key);
                if (questReg == null)
                {
                    var questStaticModel = _gameStaticModel.GetQuest(questDyn.Value.template_id);

                    if (questStaticModel != null)
                    {
                        var questDynamicModel = questDyn.Value;
                        
                        var quest = new Quest(questStaticModel, questDynamicModel);
                        _questsWarehouse.Register(questDyn.Key, quest);
                    }
                }
            }
        }


        private void LinkProgressFromLocalQuest(Quest quest)
        {
            if (quest == null || quest.Data == null || _marketModel == null || _marketModel.currentQuest == null)
            {
                return;
            }

            // Progress is narrowed from double to float for slot 0.
            quest.Data.progress[0] = (float)_marketModel.currentQuest.progress;
            quest.Data.visual_progress[0] = _marketModel.currentQuest.visualProgress;
        }
    }
}
