/*
 * Sends the earnings to be multiplied, together with the session, to the "/Video/MultiplyEarnings"
 * command. The reply fills multipliedEarnings.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    /// <summary>
    /// Multiplies the offline earnings after a video. The reply's multipliedEarnings replaces the
    /// earnings sent.
    /// </summary>
    public class CallMultiplyEarnings : CallBase
    {
        [Inject] public CoreServerSettings serverSettings;

        public double multipliedEarnings;

        /// <summary>
        /// Json.NET skips this write-only property; its only effect is to add the request
        /// parameter.
        /// </summary>
        [JsonIgnore]
        public double earnings
        {
            // The invariant culture always writes a dot as the decimal separator, so 1234.5 is
            // sent as "1234.5" on any device locale.
            set { AddParameter("earnings", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        }

        [Inject]
        public void OnInject()
        {
            AddParameter("session", serverSettings.session);
            command = "/Video/MultiplyEarnings";
        }

        public class Factory : CallCreator<CallMultiplyEarnings>
        {
        }
    }
}
