namespace zaltanix.ranking {
	// A position of a server ranking: the user and the score that places them
	public class RankingItemModel {
		public string id_user;
		public int ranking_score;
	}
}
