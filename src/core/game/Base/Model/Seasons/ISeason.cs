using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    /// <summary>
    /// A season of the rankings: its period, the pre-season seconds at its start, the rankings it
    /// rewards and its rewards (those whose id starts with PrizesPrefix).
    /// </summary>
    public interface ISeason : IEnumerable<ISeasonReward>
    {
        string Id { get; }
        int PreSeasonDuration { get; }
        ESeasonPeriod Period { get; }
        int RankingsCount { get; }
        string GetRankingName(int index);
        string PrizesPrefix { get; }
        bool HasReward(ISeasonReward reward);
        void AddReward(ISeasonReward reward);
    }
}
