using System.Collections;
using System.Collections.Generic;

namespace zaltanix.ranking {
	// A server ranking: its positions from the first, the local user's position and when it expires
	// (server unix seconds)
	public class RankingModel : IRankingModel {
		public List<RankingItemModel> ranking = new List<RankingItemModel>();
		public int position { get; set; }
		public int expiration;

		public int GetRankingCount () {
			return ranking.Count;
		}

		public RankingItemModel GetRankingItem (int index) {
			return ranking[index];
		}

		public IEnumerator<RankingItemModel> GetEnumerator () {
			return ranking.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator () {
			return GetEnumerator();
		}
	}
}
