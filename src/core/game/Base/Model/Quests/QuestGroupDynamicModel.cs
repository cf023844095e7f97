using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
    /// <summary>
    /// A quest group of the user: the ids of its quests, in order.
    /// </summary>
    public class QuestGroupDynamicModel
    {
        public string id;
        public string template_id;
        public List<string> quests = new List<string>();
    }
}
