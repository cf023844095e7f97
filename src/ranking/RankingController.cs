/*
 * Keeps the server's rankings by id so that they can be looked up and checked for expiry, and asks
 * the server to refresh one. GetRanking and IsRankingExpired only read the rankings dictionary.
 * RefreshRanking never writes to it; it only reports whether the CallRankingRefresh succeeded.
 */
using System.Collections.Generic;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.ranking;
using zaltanix.coreserver.controllers;
using Zenject;

namespace zaltanix.ranking {
	// The server rankings by id. Replies fill them ("rankingData": {"rankings": {id: ranking}}), a
	// ranking that arrives replacing the one of the same id.
	public class RankingController<T> : IRankingController where T : RankingModel {
		[Inject] private CallFactory _callFactory;
		[Inject] private ServerTimeController _serverTime;

		public Dictionary<string, T> rankings = new Dictionary<string, T>();

		public IRankingModel GetRanking (string rankingId) {
			T ranking;
			if (rankingId == null || !rankings.TryGetValue(rankingId, out ranking)) {
				return null;
			}
			return ranking;
		}

		public bool IsRankingExpired (string rankingId) {
			T ranking;
			// An id that is null or not held counts as expired, and so does the exact second of
			// expiry: expiration 1000 against server time 1000 is expired.
			return rankingId == null || !rankings.TryGetValue(rankingId, out ranking) || ranking.expiration <= _serverTime.GetServerTimestamp();
		}

		public void RefreshRanking (string rankingId, OnRefreshRanking successCallback, OnRefreshRanking errorCallback) {
			CallRankingRefresh call = _callFactory.Create<CallRankingRefresh>();
			call.RankingId = rankingId;
			call.Call(ok => {
				if (successCallback != null) {
					successCallback();
				}
			}, fail => {
				if (errorCallback != null) {
					errorCallback();
				}
			});
		}
	}
}
