/*
 * Closes the generic ranking controller over RankingModel and adds nothing of its own.
 */
using zaltanix.ranking;

namespace Zaltanix.Game
{
    public class RankingController : RankingController<RankingModel>
    {
    }
}
