/*
 * Works out the timing of recurring seasons and which reward a player earns. Season windows are
 * not stored: each is derived from the current UTC date as the current day, Monday-based week or
 * month, with the season's pre-season length added to its start, while "now" comes from the server
 * timestamp. Rewards are chosen by scanning a season's rewards in order and checking the player's
 * entry in the named ranking by Elo, position or percentile.
 */
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.ranking;
using zaltanix.coreserver.controllers;
using System;
using Zenject;

namespace Zaltanix.Core.Game.Base.System
{
    public class SeasonSystem : IInitializable
    {
        [Inject] private IWarehouse<ISeason> _seasonsWarehouse;
        [Inject] private IRankingController _rankingController;
        [Inject] private ServerTimeController _serverTimeController;

        public void Initialize()
        {
        }

        /// <summary>
        /// Returns the first season in warehouse enumeration order that HasFinished reports as not
        /// finished, skipping null entries; returns null if there is none or the warehouse is
        /// empty.
        /// </summary>
        public ISeason GetFirstNotFinishedSeason()
        {
            ISeason selected = null;
            foreach (var season in _seasonsWarehouse)
            {
                if (season == null)
                    continue;

                if (!HasFinished(season.Id))
                {
                    selected = season;
                    break;
                }
            }

            return selected;
        }

        /// <summary>
        /// Returns end minus start in seconds for the current period. includePreSeason=true uses
        /// the period start itself; false moves the start forward by PreSeasonDuration. Example: a
        /// weekly season with PreSeasonDuration 3600 gives 604800 with pre-season and 601200
        /// without. An unknown id returns 0, and a period that matches no case leaves both bounds
        /// at 0.
        /// </summary>
        public int CalculateDuration(string seasonId, bool includePreSeason = false)
        {
            ISeason season = _seasonsWarehouse.Find(seasonId);

            if (season == null)
            {
                return 0;
            }

            int startSeconds = 0;
            int endSeconds = 0;
            int preSeasonDuration = includePreSeason ? 0 : season.PreSeasonDuration;

            switch (season.Period)
            {
                case ESeasonPeriod.DAILY:
                    startSeconds = CalculateStartTimeForDailySeason(preSeasonDuration);
                    endSeconds = CalculateEndTimeForDailySeason();
                    break;
                case ESeasonPeriod.WEEKLY:
                    startSeconds = CalculateStartTimeForWeeklySeason(preSeasonDuration);
                    endSeconds = CalculateEndTimeForWeeklySeason();
                    break;
                case ESeasonPeriod.MONTHLY:
                    startSeconds = CalculateStartTimeForMonthlySeason(preSeasonDuration);
                    endSeconds = CalculateEndTimeForMonthlySeason();
                    break;
            }

            return endSeconds - startSeconds;
        }

        /// <summary>
        /// Difference of the two durations, so for any matched period it equals the season's
        /// PreSeasonDuration (3600 in the weekly example), and it is 0 for an unknown id.
        /// </summary>
        public int CalculatePreSeasonDuration(string seasonId)
        {
            int durationWithPreSeason = CalculateDuration(seasonId, true);
            int durationWithoutPreSeason = CalculateDuration(seasonId);

            return durationWithPreSeason - durationWithoutPreSeason;
        }

        /// <summary>
        /// Seconds from the chosen start to the server timestamp, negative before that start.
        /// Example: a daily season with PreSeasonDuration 600, checked 300 seconds after midnight,
        /// gives -300 without pre-season and 300 with it.
        /// </summary>
        public int CalculateSecondsElapsed(string seasonId, bool includePreSeason = false)
        {
            ISeason season = _seasonsWarehouse.Find(seasonId);

            if (season == null)
            {
                return 0;
            }

            int startSeconds = 0;
            int preSeasonDuration = includePreSeason ? 0 : season.PreSeasonDuration;

            switch (season.Period)
            {
                case ESeasonPeriod.DAILY:
                    startSeconds = CalculateStartTimeForDailySeason(preSeasonDuration);
                    break;
                case ESeasonPeriod.WEEKLY:
                    startSeconds = CalculateStartTimeForWeeklySeason(preSeasonDuration);
                    break;
                case ESeasonPeriod.MONTHLY:
                    startSeconds = CalculateStartTimeForMonthlySeason(preSeasonDuration);
                    break;
            }

            var endSeconds = _serverTimeController.GetServerTimestamp();
            return endSeconds - startSeconds;
        }

        /// <summary>
        /// Both parts exclude the pre-season, so the start cancels out and the result is the period
        /// end minus server now; it goes negative once that end has passed.
        /// </summary>
        public int CalculateSecondsRemaining(string seasonId)
        {
            int seasonDuration = CalculateDuration(seasonId);
            int seasonDurationElapsed = CalculateSecondsElapsed(seasonId);
            return seasonDuration - seasonDurationElapsed;
        }

        /// <summary>
        /// Elapsed time is measured from the period start, so the result counts down from
        /// PreSeasonDuration to 0 and stays at 0 after the pre-season. Example: a 600-second
        /// pre-season checked 250 seconds in returns 350.
        /// </summary>
        public int CalculatePreSeasonSecondsRemaining(string seasonId)
        {
            int preSeasonDuration = CalculatePreSeasonDuration(seasonId);
            int preSeasonDurationElapsed = CalculateSecondsElapsed(seasonId, true);

            if (preSeasonDurationElapsed > preSeasonDuration)
            {
                return 0;
            }

            return preSeasonDuration - preSeasonDurationElapsed;
        }

        /// <summary>
        /// True once the pre-season part of the current period has passed, meaning elapsed time
        /// from the shifted start is zero or more; false during pre-season and for unknown ids.
        /// </summary>
        public bool HasStarted(string seasonId)
        {
            var season = _seasonsWarehouse.Find(seasonId);

            if (season == null)
            {
                return false;
            }

            int elapsedSeconds = CalculateSecondsElapsed(seasonId);
            return elapsedSeconds >= 0;
        }

        /// <summary>
        /// True while elapsed time from the period start is below the pre-season length, so a
        /// season with zero pre-season is never in pre-season.
        /// </summary>
        public bool IsPreSeason(string seasonId)
        {
            if (_seasonsWarehouse.Find(seasonId) == null)
            {
                return false;
            }

            int preSeasonDuration = CalculatePreSeasonDuration(seasonId);
            int preSeasonDurationElapsed = CalculateSecondsElapsed(seasonId, true);

            return preSeasonDurationElapsed < preSeasonDuration;
        }

        /// <summary>
        /// Compares server time with the end of the period containing the current local UTC date,
        /// so it is true only once the server timestamp reaches that next period boundary; unknown
        /// ids and unmatched periods return false.
        /// </summary>
        public bool HasFinished(string seasonId)
        {
            var season = _seasonsWarehouse.Find(seasonId);

            if (season == null)
            {
                return false;
            }

            switch (season.Period)
            {
                case ESeasonPeriod.DAILY:
                    return HasFinishedDailySeason();

                case ESeasonPeriod.WEEKLY:
                    return HasFinishedWeeklySeason();

                case ESeasonPeriod.MONTHLY:
                    return HasFinishedMonthlySeason();

                default:
                    return false;
            }
        }

        /// <summary>
        /// Lazy iterator: nothing is looked up until it is enumerated. It yields one SelectReward
        /// result per non-empty ranking name of the season, and those results can be null.
        /// </summary>
        public IEnumerable<ISeasonReward> SelectRewards(string userId, string seasonId)
        {
            ISeason season = _seasonsWarehouse.Find(seasonId);

            if (season == null)
            {
                yield break;
            }

            for (int i = 0; i < season.RankingsCount; i++)
            {
                var rankingId = season.GetRankingName(i);

                if (string.IsNullOrEmpty(rankingId))
                {
                    continue;
                }

                yield return SelectReward(userId, rankingId, seasonId);
            }
        }

        /// <summary>
        /// Walks the season's rewards in order and returns the first one the user qualifies for, or
        /// null when the season or ranking is missing or nothing matches.
        /// </summary>
        public ISeasonReward SelectReward(string userId, string rankingId, string seasonId)
        {
            var season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return null;
            }

            var ranking = _rankingController.GetRanking(rankingId);
            if (ranking == null)
            {
                return null;
            }

            foreach (ISeasonReward reward in season)
            {
                // Each reward is tested by one rule only, chosen by precedence: any Elo bound wins
                // over Position, which wins over Percentage. A reward with none of them set is
                // skipped.
                bool eloCondition = reward.MinElo > 0 || reward.MaxElo > 0;
                bool positionCondition = reward.Position > 0;
                bool percentageCondition = reward.Percentage > 0;

                if (eloCondition)
                {
                    if (!IsValidRewardByElo(userId, ranking, reward))
                    {
                        continue;
                    }

                    return reward;
                }
                else if (positionCondition)
                {
                    if (!IsValidRewardByPosition(userId, ranking, reward))
                    {
                        continue;
                    }

                    return reward;
                }
                else if (percentageCondition)
                {
                    if (!IsValidRewardByPercentage(userId, ranking, reward))
                    {
                        continue;
                    }

                    return reward;
                }
            }

            return null;
        }

        /// <summary>
        /// Ranking indices are zero-based, so Position N accepts indices 0 to N-1. Example:
        /// Position 3 accepts a user at index 2 but not at index 3. Returns false when the user is
        /// absent.
        /// </summary>
        private static bool IsValidRewardByPosition(string userId, IRankingModel ranking, ISeasonReward reward)
        {
            for (int i = 0; i < ranking.GetRankingCount(); i++)
            {
                var item = ranking.GetRankingItem(i);

                var userIdMatched = item.id_user == userId;
                var positionMatched = i <= (reward.Position - 1);

                if (!userIdMatched)
                {
                    continue;
                }
                else if (!positionMatched)
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        private static bool IsValidRewardByPercentage(string userId, IRankingModel ranking, ISeasonReward reward)
        {
            for (int i = 0; i < ranking.GetRankingCount(); i++)
            {
                var item = ranking.GetRankingItem(i);

                var userIdMatched = item.id_user == userId;
                // Percentile of index i across the ranking, with the first entry at 0 and the last
                // at 100. Example: with 11 entries, index 2 gives 2/10*100 = 20, which meets
                // Percentage 25. A single-entry ranking counts as 0.
                var percentageMatched = (ranking.GetRankingCount() > 1 ? (float) i / (ranking.GetRankingCount() - 1) * 100f : 0f) <= reward.Percentage;

                if (!userIdMatched)
                {
                    continue;
                }
                else if (!percentageMatched)
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        private static bool IsValidRewardByElo(string userId, IRankingModel ranking, ISeasonReward reward)
        {
            for (int i = 0; i < ranking.GetRankingCount(); i++)
            {
                var item = ranking.GetRankingItem(i);

                var userIdMatched = item.id_user == userId;
                // MinElo is inclusive and MaxElo exclusive, and a MaxElo of 0 or less means there
                // is no upper bound. Example: bounds 1000 and 1500 accept scores from 1000 to
                // 1499.
                var eloMatched = item.ranking_score >= reward.MinElo && (reward.MaxElo <= 0 || item.ranking_score < reward.MaxElo);

                if (!userIdMatched)
                {
                    continue;
                }
                else if (!eloMatched)
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        private bool HasFinishedDailySeason()
        {
            int secondsElapsed = _serverTimeController.GetServerTimestamp();
            int secondsInFuture = CalculateEndTimeForDailySeason();

            return secondsElapsed >= secondsInFuture;
        }

        private bool HasFinishedWeeklySeason()
        {
            int secondsElapsed = _serverTimeController.GetServerTimestamp();
            int secondsInFuture = CalculateEndTimeForWeeklySeason();

            return secondsElapsed >= secondsInFuture;
        }

        private bool HasFinishedMonthlySeason()
        {
            int secondsElapsed = _serverTimeController.GetServerTimestamp();
            int secondsInFuture = CalculateEndTimeForMonthlySeason();

            return secondsElapsed >= secondsInFuture;
        }

        /// <summary>
        /// Midnight of the current UTC date plus the given offset, converted to seconds by
        /// ToTimestamp.
        /// </summary>
        private static int CalculateStartTimeForDailySeason(int preSeasonDuration = 0)
        {
            int utcStartTimeSeconds = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 0, 0, 0).ToTimestamp();
            return utcStartTimeSeconds + preSeasonDuration;
        }

        private static int CalculateStartTimeForWeeklySeason(int preSeasonDuration = 0)
        {
            // Uses the StartOfWeek extension with Monday as the first day, so weekly periods run
            // from Monday to Monday.
            int utcStartTimeSeconds = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 0, 0, 0).StartOfWeek(DayOfWeek.Monday).ToTimestamp();
            return utcStartTimeSeconds + preSeasonDuration;
        }

        private static int CalculateStartTimeForMonthlySeason(int preSeasonDuration = 0)
        {
            // Midnight on the first day of the current month.
            int utcStartTimeSeconds = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1).ToTimestamp();
            return utcStartTimeSeconds + preSeasonDuration;
        }

        private static int CalculateEndTimeForDailySeason()
        {
            var utcEndTimeDate = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 0, 0, 0);
            // The end is the next midnight, so a daily window always spans 86400 seconds.
            return utcEndTimeDate.AddDays(1).ToTimestamp();
        }

        private static int CalculateEndTimeForWeeklySeason()
        {
            var utcEndTimeDate = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 0, 0, 0).StartOfWeek(DayOfWeek.Monday);
            return utcEndTimeDate.AddDays(7).ToTimestamp();
        }

        private static int CalculateEndTimeForMonthlySeason()
        {
            var date = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1);
            // AddMonths follows calendar month lengths, so a February window is shorter than a
            // March one.
            var utcEndTimeDate = date.AddMonths(1);

            return utcEndTimeDate.ToTimestamp();
        }
    }
}
