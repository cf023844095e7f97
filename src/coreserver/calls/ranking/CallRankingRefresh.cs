using Newtonsoft.Json;
using zaltanix.ranking;

namespace zaltanix.coreserver.calls.ranking
{
    /// <summary>
    /// Asks the server for a ranking; the reply's "rankingData" fills the ranking controller.
    /// </summary>
    public class CallRankingRefresh : CallBase
    {
        [Zenject.Inject] public IRankingController rankingData;

        [JsonIgnore]
        public string RankingId
        {
            set { AddParameter("ranking_id", value); }
        }

        [Zenject.Inject]
        public CallRankingRefresh(CoreServerSettings settings)
        {
            command = "Ranking/Refresh";
            AddParameter("session", settings.session);
        }

        // Factory
        public class Factory : CallCreator<CallRankingRefresh> { }
    }
}
