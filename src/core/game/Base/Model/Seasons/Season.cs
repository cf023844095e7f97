/*
 * Holds a season's settings, its ranking names in Rankings, and its rewards in a private list.
 * AddReward appends to that list, HasReward searches it, and enumeration walks it in the order
 * rewards were added. AddReward does not reject a reward that is already present.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public class Season : ISeason
    {
        private readonly List<ISeasonReward> _rewards = new List<ISeasonReward>();

        public string Id { get; set; }
        public int PreSeasonDuration { get; set; }
        public ESeasonPeriod Period { get; set; }
        /// <summary>
        /// Empty by default, so RankingsCount is 0 before Rankings is set.
        /// </summary>
        public string[] Rankings { get; set; } = new string[0];
        public string PrizesPrefix { get; set; }

        public int RankingsCount
        {
            get { return Rankings.Length; }
        }

        public string GetRankingName(int index)
        {
            return Rankings[index];
        }

        public bool HasReward(ISeasonReward reward)
        {
            return _rewards.Contains(reward);
        }

        public void AddReward(ISeasonReward reward)
        {
            _rewards.Add(reward);
        }

        public IEnumerator<ISeasonReward> GetEnumerator()
        {
            return _rewards.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
