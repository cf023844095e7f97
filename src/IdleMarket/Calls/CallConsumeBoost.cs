using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    /// <summary>
    /// Spends a booster offer after its video. The reply's amount is what the server grants: the
    /// requested amount kept inside the booster's min_value and max_value.
    /// </summary>
    public class CallConsumeBoost : CallBase
    {
        [Inject] public CoreServerSettings serverSettings;

        public int amount;

        [JsonIgnore]
        public string boostId
        {
            set { AddParameter("boost_id", value); }
        }

        [JsonIgnore]
        public int requestedAmount
        {
            set { AddParameter("amount", value.ToString()); }
        }

        [Inject]
        public void OnInject()
        {
            AddParameter("session", serverSettings.session);
            command = "/Boosters/Consume";
        }

        public class Factory : CallCreator<CallConsumeBoost>
        {
        }
    }
}
