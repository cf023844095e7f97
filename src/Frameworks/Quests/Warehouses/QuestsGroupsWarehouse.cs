/*
 * Warehouse of quest groups; ResolveReferences always returns true, so each group is accepted as
 * it is.
 */
using Zaltanix.Core.Game.Base.Model.Quests;
using zaltanix.corebase;

namespace Zaltanix.Frameworks.Quests.Warehouses
{
    public class QuestsGroupsWarehouse : DataWarehouse<QuestGroup>
    {
        protected override bool ResolveReferences(QuestGroup model)
        {
            return true;
        }
    }
}
