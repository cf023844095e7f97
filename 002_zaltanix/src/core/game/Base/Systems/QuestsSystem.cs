using System;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.quests;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace Zaltanix.Core.Game.Base.Systems
{
    /// <summary>
    /// Keeps the quests and quest groups of the user's dynamic data in their warehouses: filled after
    /// each login (TaskInitWarehouses, which each boot runs, a restart's too) and again after each
    /// refresh from the server.
    /// </summary>
    public class QuestsSystem
    {
        private readonly IGameDynamicModel _gameDynamicModel;
        private readonly IGameStaticModel _gameStaticModel;
        private readonly IWarehouse<Quest> _questsWarehouse;
        private readonly IWarehouse<QuestGroup> _questGroupsWarehouse;
        private readonly Quest.Factory _questFactory;
        private readonly QuestGroup.Factory _questGroupFactory;
        private readonly CallFactory _callFactory;

        [Inject]
        public QuestsSystem([Inject(Id = "localplayer")] IGameDynamicModel gameDynamicModel, IGameStaticModel gameStaticModel,
            IWarehouse<Quest> questsWarehouse, IWarehouse<QuestGroup> questGroupsWarehouse, Quest.Factory questFactory,
            QuestGroup.Factory questGroupFactory, CallFactory callFactory)
        {
            _gameDynamicModel = gameDynamicModel;
            _gameStaticModel = gameStaticModel;
            _questsWarehouse = questsWarehouse;
            _questGroupsWarehouse = questGroupsWarehouse;
            _questFactory = questFactory;
            _questGroupFactory = questGroupFactory;
            _callFactory = callFactory;
        }

        /// <summary>
        /// Asks the server for the user's quests; their new state reaches the dynamic model with
        /// the reply and the warehouses are filled again from it.
        /// </summary>
        public void Refresh(Action<CallQuestsRefresh> onOk, Action<CallQuestsRefresh> onFail)
        {
            CallQuestsRefresh call = _callFactory.Create<CallQuestsRefresh>();
            call.Call(ok =>
            {
                RefreshWarehouses();
                onOk?.Invoke(call);
            }, fail => onFail?.Invoke(call));
        }

        public void RefreshWarehouses()
        {
            _questsWarehouse.Clear();
            foreach (string questId in _gameDynamicModel.Quests)
            {
                QuestDynamicModel questDynamicModel = _gameDynamicModel.GetQuest(questId);
                QuestStaticModel questStaticModel = _gameStaticModel.GetQuest(questDynamicModel.template_id);
                if (questStaticModel == null)
                    continue;

                _questsWarehouse.Register(questId, _questFactory.Create(questStaticModel, questDynamicModel));
            }
            _questsWarehouse.ResolvePending();

            _questGroupsWarehouse.Clear();
            foreach (string questGroupId in _gameDynamicModel.QuestGroups)
            {
                QuestGroupDynamicModel questGroupDynamicModel = _gameDynamicModel.GetQuestGroup(questGroupId);
                QuestGroupStaticModel questGroupStaticModel = _gameStaticModel.GetQuestGroup(questGroupDynamicModel.template_id);
                if (questGroupStaticModel == null)
                    continue;

                _questGroupsWarehouse.Register(questGroupId, _questGroupFactory.Create(questGroupStaticModel, questGroupDynamicModel));
            }
            _questGroupsWarehouse.ResolvePending();
        }
    }
}
