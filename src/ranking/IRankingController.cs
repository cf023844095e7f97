namespace zaltanix.ranking {
	// Ranking controller interface
	public interface IRankingController {
		// Gets the ranking with ID rankingId
		IRankingModel GetRanking (string rankingId);
		//Gets if the ranking is expired
		bool IsRankingExpired (string rankingId);
		//Refreshes the ranking
		void RefreshRanking (string rankingId, OnRefreshRanking successCallback, OnRefreshRanking errorCallback);
	}
}
