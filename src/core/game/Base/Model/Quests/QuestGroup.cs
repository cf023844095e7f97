using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using Zenject;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
    /// <summary>
    /// A quest group of the user: its template joined with the ids of its quests, in play order.
    /// </summary>
    public class QuestGroup : IModel
    {
        public string Id { get; set; }
        public QuestGroupStaticModel Template { get; private set; }
        public QuestGroupDynamicModel Data { get; private set; }

        public List<string> Quests { get { return Data.quests; } }

        public QuestGroup(QuestGroupStaticModel template, QuestGroupDynamicModel data)
        {
            Template = template;
            Data = data;
            Id = data.id;
        }

        public class Factory : Factory<QuestGroupStaticModel, QuestGroupDynamicModel, QuestGroup>
        {
        }
    }
}
