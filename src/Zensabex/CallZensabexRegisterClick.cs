/*
 * Server request that records a click on a campaign. Zenject fills serverSettings and then runs
 * OnInject, which adds the session parameter and sets the command path; ZensabexSystem supplies
 * campaignID through the write-only setter before sending.
 */
namespace Zaltanix.Zensabex
{
    using zaltanix.coreserver;
    using zaltanix.coreserver.calls;
    using Newtonsoft.Json;
    using Zenject;

    public class CallZensabexRegisterClick : CallBase
    {
        [Inject]
        public CoreServerSettings serverSettings;

        [JsonIgnore]
        public string campaignID
        {
            set
            {
                AddParameter("campaignId", value);
            }
        }

        [Inject]
        public void OnInject()
        {
            AddParameter("session", serverSettings.session);

            command = "/Zensabex/RegisterClick";
        }
    }
}
