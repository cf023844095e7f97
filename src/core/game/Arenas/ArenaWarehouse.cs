/*
 * Holds arena models; ResolveReferences returns true for each one, linking nothing.
 */
using zaltanix.corebase;

namespace Zaltanix.Core.Game.Arenas
{
    public class ArenaWarehouse : DataWarehouse<Arena>
    {
        protected override bool ResolveReferences(Arena model)
        {
            return true;
        }
    }
}
