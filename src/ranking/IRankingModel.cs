using Newtonsoft.Json;
using System.Collections.Generic;

namespace zaltanix.ranking {
	// Delegate for when a ranking is refreshed
	public delegate void OnRefreshRanking ();

	// A model of the server ranking
	[JsonObject]
	public interface IRankingModel:IEnumerable<RankingItemModel> {
		// gets the ranking total positions
		int GetRankingCount ();
		// gets the ranking item of position index
		RankingItemModel GetRankingItem (int index);
		// gets or sets the position of the local user
		int position{ get; set; }

	}
}
